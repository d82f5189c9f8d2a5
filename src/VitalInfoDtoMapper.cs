using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using cyviRix.Prm.BusinessObject;
using Midmark.IQconnect.Models;
using NMatrix.Schematron;

namespace cyviRix.Prm.AddIns
{
    public class VitalInfoDtoMapper
    {
        public VitalInfo Map(DeviceReport report)
        {
            VitalInfo result = new VitalInfo();

            XmlDocument xmlResult = new XmlDocument();
            xmlResult.XmlResolver = null;

            xmlResult.LoadXml(report.DiscreteData);

            // Retrieve datum elements from XML.
            XmlNodeList datumNodes = xmlResult.GetElementsByTagName("Datum");
            Dictionary<string, string> kvpItems = new Dictionary<string, string>();

            // Note: QRS sometimes but not always uses named values for Datum elements
            foreach (XmlNode node in datumNodes)
            {
                string attrName = node.Attributes["Name"]?.Value;

                if (attrName != null && !string.IsNullOrEmpty(node.InnerText))
                    kvpItems.Add(attrName, node.InnerText);
            }

            int it;
            double dt;

            if (kvpItems.ContainsKey("Systolic") && int.TryParse(kvpItems["Systolic"], out it))
            {
                result.Systolic = it;
                result.ValidBP = true;
            }

            if (kvpItems.ContainsKey("Diastolic") && int.TryParse(kvpItems["Diastolic"], out it))
            {
                result.Diastolic = it;
                result.ValidBP = true;
            }

            if (kvpItems.ContainsKey("Pulse") && int.TryParse(kvpItems["Pulse"], out it))
            {
                result.HeartRate = it;
                result.ValidHeartRate = true;
            }

            if (kvpItems.ContainsKey("SpO2") && int.TryParse(kvpItems["SpO2"], out it))
            {
                result.Saturation = it;
                result.ValidSaturation = true;
            }

            // Very odd that Temperature measurements sometimes just use "Temp/TempUnits" fields.
            if (kvpItems.ContainsKey("TempInC") && double.TryParse(kvpItems["TempInC"], NumberStyles.Float, CultureInfo.InvariantCulture, out dt))
            {
                result.TemperatureC = dt;
                result.ValidTemperature = true;
            }

            if (kvpItems.ContainsKey("TempInF") && double.TryParse(kvpItems["TempInF"], NumberStyles.Float, CultureInfo.InvariantCulture, out dt))
            {
                result.TemperatureC = (5.0 / 9.0) * (dt - 32);
                result.ValidTemperature = true;
            }

            if (!result.ValidTemperature && kvpItems.ContainsKey("Temp") && kvpItems.ContainsKey("TempUnits")
                    && double.TryParse(kvpItems["Temp"], NumberStyles.Float, CultureInfo.InvariantCulture, out dt))
            {
                string units = kvpItems["TempUnits"].ToUpperInvariant();

                switch (units)
                {
                    case "C":
                        result.TemperatureC = dt;
                        break;
                    case "F":
                        result.TemperatureC = (5.0 / 9.0) * (dt - 32);
                        break;
                }
                result.ValidTemperature = units == "C" || units == "F";
            }


            if (kvpItems.ContainsKey("WeightInKg") && double.TryParse(kvpItems["WeightInKg"], NumberStyles.Float, CultureInfo.InvariantCulture, out dt))
            {
                result.WeightKgs = dt;
                result.ValidWeight = true;
            }

            if (kvpItems.ContainsKey("WeightInLb") && double.TryParse(kvpItems["WeightInLb"], NumberStyles.Float, CultureInfo.InvariantCulture, out dt))
            {
                result.WeightKgs = dt / 2.2;
                result.ValidWeight = true;
            }

            if (!result.ValidWeight && kvpItems.ContainsKey("Weight") && kvpItems.ContainsKey("WeightUnits")
                    && double.TryParse(kvpItems["Weight"], NumberStyles.Float, CultureInfo.InvariantCulture, out dt))
            {
                string units = kvpItems["WeightUnits"].ToUpperInvariant();

                switch (units)
                {
                    case "KG":
                        result.WeightKgs = dt;
                        break;
                    case "LB":
                        result.WeightKgs = dt / 2.2;
                        break;
                }
                result.ValidWeight = units == "KG" || units == "LB";
            }

            if (kvpItems.ContainsKey("HeightInCm") && double.TryParse(kvpItems["HeightInCm"], NumberStyles.Float, CultureInfo.InvariantCulture, out dt))
            {
                result.HeightCms = dt;
                result.ValidHeight = true;
            }

            if (kvpItems.ContainsKey("HeightInInches") && double.TryParse(kvpItems["HeightInInches"], NumberStyles.Float, CultureInfo.InvariantCulture, out dt))
            {
                result.HeightCms = dt * 2.54;
                result.ValidHeight = true;
            }

            if (!result.ValidHeight && kvpItems.ContainsKey("Height") && kvpItems.ContainsKey("HeightUnits")
                    && double.TryParse(kvpItems["Height"], NumberStyles.Float, CultureInfo.InvariantCulture, out dt))
            {
                string units = kvpItems["HeightUnits"].ToUpperInvariant();

                switch (units)
                {
                    case "CM":
                        result.HeightCms = dt;
                        break;
                    case "IN":
                        result.HeightCms = dt * 2.54;
                        break;
                }
                result.ValidHeight = units == "CM" || units == "IN";
            }

            if (kvpItems.ContainsKey("RespRate") && int.TryParse(kvpItems["RespRate"], out it))
            {
                result.Respiration = it;
                result.ValidRespiration = true;
            }

            return result;
        }
    }
}

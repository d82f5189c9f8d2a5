/*
 * Turns a device report's DiscreteData XML into a VitalInfo business object. Each Datum element
 * with a Name attribute and non-empty text becomes a name/value pair. Each vital is then looked up
 * by name, parsed and converted to metric units, and its flag is set only when parsing succeeds.
 * Temperature, weight and height accept either a unit-specific name or a generic value plus units
 * pair; the generic pair is used only when no unit-specific value parsed.
 */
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
            // With no resolver, external DTDs and entities named in the report are not fetched.
            xmlResult.XmlResolver = null;

            // Malformed XML makes LoadXml throw, and nothing here catches it.
            xmlResult.LoadXml(report.DiscreteData);

            // Retrieve datum elements from XML.
            XmlNodeList datumNodes = xmlResult.GetElementsByTagName("Datum");
            Dictionary<string, string> kvpItems = new Dictionary<string, string>();

            // Note: QRS sometimes but not always uses named values for Datum elements
            foreach (XmlNode node in datumNodes)
            {
                // Datum elements are matched at any depth in the document.
                string attrName = node.Attributes["Name"]?.Value;

                // A repeated Name makes Dictionary.Add throw ArgumentException, and the lookups
                // below match names case-sensitively.
                if (attrName != null && !string.IsNullOrEmpty(node.InnerText))
                    kvpItems.Add(attrName, node.InnerText);
            }

            // The int parses below use the current culture, while the double parses use the
            // invariant culture, so decimals must use a dot.
            int intValue;
            double doubleValue;

            // Either pressure value on its own sets ValidBP, so a report with only Systolic still
            // marks BP valid and leaves Diastolic at zero.
            if (kvpItems.ContainsKey("Systolic") && int.TryParse(kvpItems["Systolic"], out intValue))
            {
                result.Systolic = intValue;
                result.ValidBP = true;
            }

            if (kvpItems.ContainsKey("Diastolic") && int.TryParse(kvpItems["Diastolic"], out intValue))
            {
                result.Diastolic = intValue;
                result.ValidBP = true;
            }

            if (kvpItems.ContainsKey("Pulse") && int.TryParse(kvpItems["Pulse"], out intValue))
            {
                result.HeartRate = intValue;
                result.ValidHeartRate = true;
            }

            if (kvpItems.ContainsKey("SpO2") && int.TryParse(kvpItems["SpO2"], out intValue))
            {
                result.Saturation = intValue;
                result.ValidSaturation = true;
            }

            // Very odd that Temperature measurements sometimes just use "Temp/TempUnits" fields.
            if (kvpItems.ContainsKey("TempInC") && double.TryParse(kvpItems["TempInC"], NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue))
            {
                result.TemperatureC = doubleValue;
                result.ValidTemperature = true;
            }

            // Checked after TempInC, so TempInF wins when both parse. Example: 98.6 F gives (5/9)
            // × 66.6 = 37.0 C.
            if (kvpItems.ContainsKey("TempInF") && double.TryParse(kvpItems["TempInF"], NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue))
            {
                result.TemperatureC = (5.0 / 9.0) * (doubleValue - 32);
                result.ValidTemperature = true;
            }

            if (!result.ValidTemperature && kvpItems.ContainsKey("Temp") && kvpItems.ContainsKey("TempUnits")
                    && double.TryParse(kvpItems["Temp"], NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue))
            {
                // Units are upper-cased, so "c" or "f" also match; any other unit leaves
                // TemperatureC unchanged and ValidTemperature false.
                string units = kvpItems["TempUnits"].ToUpperInvariant();

                switch (units)
                {
                    case "C":
                        result.TemperatureC = doubleValue;
                        break;
                    case "F":
                        result.TemperatureC = (5.0 / 9.0) * (doubleValue - 32);
                        break;
                }
                result.ValidTemperature = units == "C" || units == "F";
            }


            if (kvpItems.ContainsKey("WeightInKg") && double.TryParse(kvpItems["WeightInKg"], NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue))
            {
                result.WeightKgs = doubleValue;
                result.ValidWeight = true;
            }

            if (kvpItems.ContainsKey("WeightInLb") && double.TryParse(kvpItems["WeightInLb"], NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue))
            {
                // Pounds are divided by 2.2, so 154 lb becomes 70 kg; WeightInLb overrides
                // WeightInKg when both parse.
                result.WeightKgs = doubleValue / 2.2;
                result.ValidWeight = true;
            }

            if (!result.ValidWeight && kvpItems.ContainsKey("Weight") && kvpItems.ContainsKey("WeightUnits")
                    && double.TryParse(kvpItems["Weight"], NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue))
            {
                string units = kvpItems["WeightUnits"].ToUpperInvariant();

                switch (units)
                {
                    case "KG":
                        result.WeightKgs = doubleValue;
                        break;
                    case "LB":
                        result.WeightKgs = doubleValue / 2.2;
                        break;
                }
                // Only KG or LB mark the weight valid; any other unit leaves it unset.
                result.ValidWeight = units == "KG" || units == "LB";
            }

            if (kvpItems.ContainsKey("HeightInCm") && double.TryParse(kvpItems["HeightInCm"], NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue))
            {
                result.HeightCms = doubleValue;
                result.ValidHeight = true;
            }

            if (kvpItems.ContainsKey("HeightInInches") && double.TryParse(kvpItems["HeightInInches"], NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue))
            {
                // Inches are multiplied by 2.54, so 70 in becomes 177.8 cm; HeightInInches
                // overrides HeightInCm when both parse.
                result.HeightCms = doubleValue * 2.54;
                result.ValidHeight = true;
            }

            if (!result.ValidHeight && kvpItems.ContainsKey("Height") && kvpItems.ContainsKey("HeightUnits")
                    && double.TryParse(kvpItems["Height"], NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue))
            {
                string units = kvpItems["HeightUnits"].ToUpperInvariant();

                switch (units)
                {
                    case "CM":
                        result.HeightCms = doubleValue;
                        break;
                    case "IN":
                        result.HeightCms = doubleValue * 2.54;
                        break;
                }
                result.ValidHeight = units == "CM" || units == "IN";
            }

            // RespRate must be a whole number; a decimal value fails int.TryParse and leaves
            // ValidRespiration false.
            if (kvpItems.ContainsKey("RespRate") && int.TryParse(kvpItems["RespRate"], out intValue))
            {
                result.Respiration = intValue;
                result.ValidRespiration = true;
            }

            return result;
        }
    }
}

/*
 * Collects live vital-sign readings from a VsmCtrl device control into a single VitalInfoDto.
 * Initialize must run first, because vsm and _vital are null until it does. As events arrive, the
 * handlers overwrite the matching DTO fields in metric units. DisplayControlPanel shows the device
 * panel and then unsubscribes, and getVitalInfo returns the accumulated DTO. As a
 * MarshalByRefObject, it can be called through a proxy from another application domain.
 */
using cyviRix.Prm.BusinessObject;
using Framework.ExceptionBoundary;
using Framework.TypesLibrary;
using MDG.VsmCtrl;
using Neo.Framework;
using System;

namespace cyviRix.Prm.AddIns
{
    // Safe wrapper around the VSM
    public class VsmCtrlWrapper : MarshalByRefObject
    {
        private VsmCtrl vsm = null;
        /// <summary>
        /// One instance accumulates readings, and each event overwrites only its own fields;
        /// calling Initialize again replaces it and discards earlier readings.
        /// </summary>
        private VitalInfoDto _vital;

        public void Initialize()
        {
            _vital = new VitalInfoDto();
            vsm = new VsmCtrl();
            
            addListeners();
        }

        #region Listeners
        private void addListeners()
        {
            vsm.VsmConnected += new VoidDelegate(OnVsmConnected);
            vsm.VsmDisconnected += new VoidDelegate(OnVsmDisconnected);
            vsm.NewBp += new NewBpDelegate(OnNewNibpMeasurement);
            vsm.NewSpO2 += new NewSpO2Delegate(OnNewSpO2Measurement);
            vsm.NewTemperature += new NewTemperatureDelegate(OnNewTempMeasurement);
            vsm.NewWeight += new NewWeightDelegate(OnNewWeightMeasurement);
            vsm.NewHeight += new NewHeightDelegate(OnNewHeightMeasurement);
            vsm.NewRespRate += new NewRespRateDelegate(OnNewRespRateMeasurement);
            vsm.NewPainLevel += new NewPainLevelDelegate(OnNewPainLevelMeasurement);
            vsm.SettingsChanged += new VoidDelegate(OnSettingsChanged);
        }
        private void removeListeners()
        {
            // Removing with fresh delegate instances works because delegates compare equal by
            // target and method.
            vsm.VsmConnected -= new VoidDelegate(OnVsmConnected);
            vsm.VsmDisconnected -= new VoidDelegate(OnVsmDisconnected);
            vsm.NewBp -= new NewBpDelegate(OnNewNibpMeasurement);
            vsm.NewSpO2 -= new NewSpO2Delegate(OnNewSpO2Measurement);
            vsm.NewTemperature -= new NewTemperatureDelegate(OnNewTempMeasurement);
            vsm.NewWeight -= new NewWeightDelegate(OnNewWeightMeasurement);
            vsm.NewHeight -= new NewHeightDelegate(OnNewHeightMeasurement);
            vsm.NewRespRate -= new NewRespRateDelegate(OnNewRespRateMeasurement);
            vsm.NewPainLevel -= new NewPainLevelDelegate(OnNewPainLevelMeasurement);
            vsm.SettingsChanged -= new VoidDelegate(OnSettingsChanged);
        }
        #endregion

        public void DisplayControlPanel()
        {
            // Once the listeners are removed below, readings no longer update the DTO, so callers
            // read getVitalInfo after this returns.
            vsm.DisplayControlPanel();
            
            // remove listeners only after the control panel is closed
            removeListeners();
            
        }

        private static void ShowConnectionStatus(bool Connected)
        {
        }

        #region Event handlers

        private static void OnVsmConnected()
        {
            ShowConnectionStatus(true);
        }

        private static void OnVsmDisconnected()
        {
            ShowConnectionStatus(false);
        }

        private void OnNewNibpMeasurement(int Systolic, int Diastolic, int Map, int Pulse)
        {
            _vital.Systolic = Systolic;
            _vital.Diastolic = Diastolic;
            _vital.ValidBP = true;
            // Both the blood-pressure and SpO2 events write HeartRate, so whichever arrives last
            // decides its value.
            _vital.HeartRate = Pulse;
            _vital.ValidHeartRate = true;
        }

        private void OnNewSpO2Measurement(int SpO2, int Pulse)
        {
            _vital.Saturation = SpO2;
            _vital.ValidSaturation = true;
            _vital.HeartRate = Pulse;
            _vital.ValidHeartRate = true;
        }

        private void OnNewTempMeasurement(double TempDeg, TemperatureUnits Units)
        {
            switch (Units)
            {
                case TemperatureUnits.Fahrenheit:
                    // Example: 100.4 F gives (5/9) × 68.4 = 38.0 C.
                    _vital.TemperatureC = (5.0 / 9.0) * (TempDeg - 32);
                    break;
                case TemperatureUnits.Celsius:
                    _vital.TemperatureC = TempDeg;
                    break;
            }
            _vital.ValidTemperature = true;
        }

        private void OnNewWeightMeasurement(double WeightVal, WeightUnits Units)
        {
            double weightKg;

            // Any unit other than Kilograms is treated as pounds, so 154 becomes 70 kg.
            if (Units == WeightUnits.Kilograms)
            {
                weightKg = WeightVal;
            }
            else
            {
                weightKg = WeightVal / 2.2;
            }
            _vital.WeightKgs = weightKg;
            _vital.ValidWeight = true;
        }
        private void OnNewHeightMeasurement(double HeightVal, HeightUnits Units)
        {
            // VitalInfo wants CM
            int ht = (Units == HeightUnits.Centimeters) ? (int)HeightVal :
                Convert.ToInt32((HeightVal * 2.54).ToString("0"));
            
            // The cast truncates centimetres (170.9 gives 170), while inches are converted and
            // rounded through a "0" format, so 70.2 in gives 178.308 and then 178.
            _vital.HeightCms = ht;
            _vital.ValidHeight = true;
        }

        private void OnNewRespRateMeasurement(int RR)
        {
            _vital.Respiration = RR;
            _vital.ValidRespiration = true;
        }

        private static void OnNewPainLevelMeasurement(short PL)
        {
        }

        private static void OnSettingsChanged()
        {
        }
        #endregion

        /// <summary>
        /// Returns the live DTO rather than a snapshot, and null if Initialize has not run; through
        /// a remoting proxy, the serializable DTO is copied to the caller.
        /// </summary>
        public VitalInfoDto getVitalInfo()
        {
            return _vital;
        }
    }
}

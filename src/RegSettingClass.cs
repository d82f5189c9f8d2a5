/*
 * Exposes application settings as static read-only properties, each combining two sources. A
 * getter takes the value in an INI section, through IniHexValue or, for HighestSTLead and
 * PredictionName, IniReadValue directly. It passes that value to GetRegVal as the fallback for a
 * registry value under the current user or the default user profile. The result is then parsed
 * into an enum, cast to int or returned as a string. The INI file is opened once in a static field
 * shared by all getters, and RECGTestClass reads the QTc and QTd settings from here when it loads
 * an ECG.
 */
using CcBase;
using CcEcg;
using Microsoft.Win32;

namespace cyviRix.Prm.AddIns
{
    public class RegSettingClass
    {
        /// <summary>
        /// The file must already exist: with create set to false the INIFile constructor throws, so
        /// the first use of any member of this class fails with a TypeInitializationException.
        /// </summary>
        private static INIFile cpwINI = new INIFile("C:\\CPWSettings.ini",false);
        public RegSettingClass()
        {
        }

        public static NameOrder NameOrder
        {
            get
            {
                string val = "NameOrder";
                object hkval = IniHexValue("HKCU_MDW", val);
                object ret = GetRegVal(hkval,@"Software\Cardio Control\MDW", val);                
                // Enum.Parse with ignoreCase accepts a member name or a number in text, and a
                // number not defined in the enum is still accepted. A registry DWORD of 2 and an
                // INI value of 0x00000002 both become "2" here. An empty result, when no source
                // has the value, throws ArgumentException.
                return (NameOrder)System.Enum.Parse(typeof(NameOrder), ret.ToString(), true);
            }
        }
        public static TitlePlacement TitlePlacement
        {
            get
            {
                string val = "TitlePlacement";
                object hkval = IniHexValue("HKCU_MDW", val);
                object ret = GetRegVal(hkval, @"Software\Cardio Control\MDW", val);
                return (TitlePlacement)System.Enum.Parse(typeof(TitlePlacement), ret.ToString(), true);
            }
        }
        public static QTcMethod QTcMethod
        {
            get
            {
                string val = "QTcMethod"; 
                object hkval = IniHexValue("HKCU_RECG", val);
                object ret = GetRegVal(hkval,
                                        @"Software\Cardio Control\MDW\Modules\Cardio Perfect",
                                        val);
                return (QTcMethod)System.Enum.Parse(typeof(QTcMethod), ret.ToString(), true);
            }
        }

        public static int QTdLeadCount
        {
            get
            {

                string val = "QTdLeadCount";
                object hkval = IniHexValue("HKCU_RECG", val);
                object ret = GetRegVal(hkval,
                                        @"Software\Cardio Control\MDW\Modules\Cardio Perfect",
                                        val);

                // The cast succeeds only for a boxed int, which comes from a registry DWORD or a
                // hex INI value. A string registry value, or "" when no source has the value,
                // throws InvalidCastException.
                return (int)ret;
            }
        }

        public static QTdReferencePoint QTdReferencePoint
        {
            get
            {
                string val = "QTdReferencePoint";
                object hkval = IniHexValue("HKCU_RECG", val);
                object ret = GetRegVal(hkval,
                                        @"Software\Cardio Control\MDW\Modules\Cardio Perfect",
                                        val);

                return (QTdReferencePoint)System.Enum.Parse(typeof(QTdReferencePoint), ret.ToString(), true);
            }
        }

        public static LeadID HighestSTLead
        {
            get
            {
                string val = "HighestSTLead";
                // Passes the raw INI string as the fallback with no hex decoding, so the file's
                // text reaches Enum.Parse unchanged when the registry lacks the value.
                object hkval = cpwINI.IniReadValue("HKCU_XECG", val);
                object ret = GetRegVal(hkval,
                                        @"Software\Cardio Control\MDW\Modules\Cardio Perfect ST",
                                        val);

                return (LeadID)System.Enum.Parse(typeof(LeadID), ret.ToString(), true);
            }
        }

        public static int HighestSTMethod
        {
            get
            {
                string val = "HighestSTMethod";
                object hkval = IniHexValue("HKCU_XECG", val);
                object ret = GetRegVal(hkval,
                                        @"Software\Cardio Control\MDW\Modules\Cardio Perfect ST",
                                        val);

                return (int)ret;
            }
        }

        public static STPoint STPoint
        {
            get
            {
                string val = "STPoint";
                object hkval = IniHexValue("HKCU_XECG", val);
                object ret = GetRegVal(hkval,
                                        @"Software\Cardio Control\MDW\Modules\Cardio Perfect ST",
                                        val);
                return (STPoint)System.Enum.Parse(typeof(STPoint), ret.ToString(), true);
            }
        }
        #region Spiro SETTINGS

        #region Spiro Settings

        public static SPROTestClass.eFlowUnit FlowUnit
        {
            get
            {
                string val = "FlowUnit";
                object hkval = IniHexValue("HKCU_SPRO", val);
                object ret = GetRegVal(hkval,
                                        @"Software\Cardio Control\MDW\Modules\Spiro Perfect",
                                        val);

                return (SPROTestClass.eFlowUnit)System.Enum.Parse(typeof(SPROTestClass.eFlowUnit), ret.ToString(), true);
            }
        }
        public static SPROTestClass.ePressureUnit PressureUnit
        {
            get
            {
                string val = "PressureUnit";
                object hkval = IniHexValue("HKCU_SPRO", val);
                object ret = GetRegVal(hkval,
                                        @"Software\Cardio Control\MDW\Modules\Spiro Perfect",
                                        val);

                return (SPROTestClass.ePressureUnit)System.Enum.Parse(typeof(SPROTestClass.ePressureUnit), ret.ToString(), true);
            }
        }
        public static SPROTestClass.eTemperatureUnit TemperatureUnit
        {
            get
            {
                string val = "TemperatureUnit";
                object hkval = IniHexValue("HKCU_SPRO", val);
                object ret = GetRegVal(hkval,
                                        @"Software\Cardio Control\MDW\Modules\Spiro Perfect",
                                        val);

                return (SPROTestClass.eTemperatureUnit)System.Enum.Parse(typeof(SPROTestClass.eTemperatureUnit), ret.ToString(), true);
            }
        }
       
        public static SPROTestClass.eFinalResultsCalc FinalResultsCalc
        {
            get
            {
                // The setting is stored under the name FinalResult, which differs from the
                // property name.
                string val = "FinalResult";
                object hkval = IniHexValue("HKCU_SPRO", val);
                object ret = GetRegVal(hkval,
                                        @"Software\Cardio Control\MDW\Modules\Spiro Perfect",
                                        val);

                return (SPROTestClass.eFinalResultsCalc)System.Enum.Parse(typeof(SPROTestClass.eFinalResultsCalc), ret.ToString(), true);
            }
        }
        public static SPROTestClass.eVCParameter VCParameter
        {
            get
            {
                // The setting is stored under the name PercentageParameter, which differs from the
                // property name.
                string val = "PercentageParameter";
                object hkval = IniHexValue("HKCU_SPRO", val);
                object ret = GetRegVal(hkval,
                                        @"Software\Cardio Control\MDW\Modules\Spiro Perfect",
                                        val);

                return (SPROTestClass.eVCParameter)System.Enum.Parse(typeof(SPROTestClass.eVCParameter), ret.ToString(), true);
            }
        }

        public static int Humidity
        {
            get
            {
                string val = "Humidity";
                object hkval = IniHexValue("HKCU_SPRO", val);
                object ret = GetRegVal(hkval,
                                        @"Software\Cardio Control\MDW\Modules\Spiro Perfect",
                                        val);

                return (int)ret;
            }
        }
        #endregion Spiro Settings

        public static int Pressure
        {
            get
            {
                string val = "Pressure";
                object hkval = IniHexValue("HKCU_SPRO", val);
                object ret = GetRegVal(hkval,
                                        @"Software\Cardio Control\MDW\Modules\Spiro Perfect",
                                        val);

                return (int)ret;
            }
        }
        public static int SyringeVolume
        {
            get
            {
                string val = "SyringeVolume";
                object hkval = IniHexValue("HKCU_SPRO", val);
                object ret = GetRegVal(hkval,
                                        @"Software\Cardio Control\MDW\Modules\Spiro Perfect",
                                        val);

                return (int)ret;
            }
        }
        public static string PredictionName
        {
            get
            {
                string val = "PredictionName";
                // The raw INI string is the fallback, so a text value from the file is returned
                // when the registry has none. A non-string registry value makes the cast to string
                // throw InvalidCastException.
                object hkval = cpwINI.IniReadValue("HKCU_SPRO", val);
                object ret = GetRegVal(hkval,
                                        @"Software\Cardio Control\MDW\Modules\Spiro Perfect",
                                        val);
                return (string)ret;
            }
        }
        #endregion Spiro Settings

        #region GENERAL SETTINGS

        public static string MeasurementSystem
        {
            get
            {
                // Reads the current user's international settings with no INI lookup, and returns
                // "1" when neither registry location holds iMeasure.
                object ret = GetRegVal("1", @"Control Panel\International", "iMeasure");

                return ret.ToString();
            }
        }

        #endregion General Settings
        /// <summary>
        /// The settings file's value of the key, written as a 2-character prefix and hex digits ("0x00000001"), or "" when the
        /// file lacks the key: the registry alone then answers.
        /// </summary>
        private static object IniHexValue(string section, string key)
        {
            // For "0x0000001A" the first two characters are dropped and "0000001A" parses as hex,
            // giving 26. Non-hex digits after the prefix throw FormatException. A missing key, or
            // any value of two characters or fewer, yields the empty string, which leaves the
            // getter with no fallback.
            string value = cpwINI.IniReadValue(section, key);
            return value.Length > 2 ? (object)int.Parse(value.Substring(2), System.Globalization.NumberStyles.HexNumber) : "";
        }

        /// <summary>
        /// Returns the value from the first source that is not empty: the current user's subkey,
        /// then the default user profile's subkey, then defval. The subkey is relative to each hive
        /// root. A registry DWORD comes back as a boxed int and a string value as a string, while
        /// an absent value reads as "" and counts as empty.
        /// </summary>
        internal static object GetRegVal(object defval, string subkeyname, string valname)
        {
            object ret = "";
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(subkeyname);
            // When the current user lacks the subkey, the default profile is opened here and, if
            // it yields nothing, read a second time below.
            if (rk == null)
                rk = Registry.Users.OpenSubKey(".DEFAULT\\" + subkeyname);
            if (rk != null)
            {
                try
                {
                    ret = rk.GetValue(valname, "");
                }
                finally
                {
                    // Closing in finally releases the key handle even when GetValue throws.
                    rk.Close();
                }
            }

            // Also runs when the current user has the subkey but not the value, or holds the value
            // as an empty string.
            if (ret.ToString() == "")
            {
                rk = Registry.Users.OpenSubKey(".DEFAULT\\" + subkeyname);
                if (rk != null)
                {
                    try
                    {
                        ret = rk.GetValue(valname, "");
                    }
                    finally
                    {
                        rk.Close();
                    }
                }
            }

            // defval may itself be "" from IniHexValue, so an empty string can still be returned.
            if (ret.ToString() == "")
                ret = defval;

            return ret;
        }
    }
}

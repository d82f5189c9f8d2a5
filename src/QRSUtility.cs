/*
 * Drives an external spirometry program through command files, process launches and registry
 * settings. GetSex, GetRace and GetDate turn business objects into the text that
 * PrepareTestCommand writes. ExecuteQRS runs the program and blocks until it exits. GetSessionTime
 * compares the session file's write time with one the caller recorded, and returns the saved
 * session time that PrepareExportCommand needs to request a PDF. CheckQRSRegistryValues confirms
 * the program is installed, creates the working directory through CreateQRSDirectory and forces
 * the program's export setting.
 */
using System;
using cyviRix.Prm.BusinessObject;
using Neo.Core;
using cyviRix.Framework;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using System.Drawing;

namespace cyviRix.Prm.AddIns
{
    public class QRSUtility
    {
        #region - Enum and Members -
        /// <summary>
        /// Each member's numeric value is the position of its picture in the thumbnail image list,
        /// so reordering the members changes which picture is returned.
        /// </summary>
        public enum ImageIndex
        {
            ECG,
            ERC,
            SPIRO,
            ECG_DEVICE,
            SPIRO_DEVICE,
            HOLTER,
        }

        /// <summary>
        /// Fixes month/day/year order and slash separators regardless of the user's regional
        /// settings.
        /// </summary>
        private static CultureInfo usCulture = new CultureInfo("en-US");
        #endregion

        #region - Public Methods -
        /// <summary>
        /// The name is compared ignoring case, so "Male" gives "M" and "FEMALE" gives "F". Any
        /// other name, or a null gender, gives an empty string, which PrepareTestCommand then
        /// omits.
        /// </summary>
        public static string GetSex(ListGender gender)
        {
            if (gender == null) return "";

            string sex = "";
            if (gender.Name.Equals("male", StringComparison.InvariantCultureIgnoreCase))
            {
                sex = "M";
            }
            else if (gender.Name.Equals("female", StringComparison.InvariantCultureIgnoreCase))
            {
                sex = "F";
            }

            return sex;
        }

        /// <summary>
        /// Returns the race name unchanged, or an empty string for a null race or name.
        /// </summary>
        public static string GetRace(ListRace race)
        {
            string mappedRace = "";
            if (race != null && !string.IsNullOrEmpty(race.Name))
            {
                mappedRace = race.Name;
            }
            return mappedRace;
        }

        /// <summary>
        /// Returns null for a database null. DateTime, NeoDate and PrmDateTime values come back as
        /// MM/dd/yyyy, and any other type falls back to its own ToString. NeoDate and PrmDateTime
        /// are converted by parsing their text with the current culture.
        /// </summary>
        public static string GetDate(IEntityObject eo, string column)
        {
            if (eo.IsDBNullValue(column)) return null;

            object date = eo.GetProperty(column);
            if (date is DateTime)
            {
                return ((DateTime)date).ToString("MM/dd/yyyy", usCulture);
            }
            else if (date is NeoDate)
            {
                return DateTime.Parse(date.ToString()).ToString("MM/dd/yyyy", usCulture);
            }
            else if (date is cyviRix.Framework.Types.PrmDateTime)
            {
                return DateTime.Parse(((cyviRix.Framework.Types.PrmDateTime)date).ToString()).ToString("MM/dd/yyyy", usCulture);
            }
            else
            {
                return date.ToString();
            }
        }

        /// <summary>
        /// Loads the image list stored in the host control's resources and picks the picture by the
        /// enum value, e.g. SPIRO gives index 2. The picture is returned as JPEG bytes with content
        /// type "jpg".
        /// </summary>
        public static void GenerateThumbnail(ImageIndex index, out byte[] buffer, out string contentType)
        {
            ResourceManager resources = new ResourceManager(typeof(MidmarkControlHost));

            using (ImageList imageList = new ImageList())
            {
                imageList.ImageSize = new Size(96, 96);
                imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("thumbnailImages.ImageStream")));
                using (MemoryStream ms = new MemoryStream())
                {
                    contentType = "jpg";
                    int imageIndex = (int)index;
                    imageList.Images[imageIndex].Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);

                    // The stream is rewound and copied into an array of exactly its length.
                    buffer = new byte[ms.Length];
                    ms.Position = 0;
                    int count = ms.Read(buffer, 0, (int)ms.Length);
                }
            }
        }

        /// <summary>
        /// OpenSubKey returns null when the key is missing, which callers use to choose a fallback
        /// path.
        /// </summary>
        public static Microsoft.Win32.RegistryKey GetLocalMachineRegistryKey(string path, bool writable)
        {
            return Microsoft.Win32.Registry.LocalMachine.OpenSubKey(path, writable);            
        }

        public static Microsoft.Win32.RegistryKey GetCurrentUserRegistryKey(string path, bool writable)
        {
            return Microsoft.Win32.Registry.CurrentUser.OpenSubKey(path, writable);
        }

        /// <summary>
        /// Returns false when the program's registry key or its executable is missing. Otherwise it
        /// creates the working directory, sets ExportOptions to 1 under both the local-machine and
        /// current-user keys, adds metric as 0 only when absent, and returns true.
        /// </summary>
        public static bool CheckQRSRegistryValues(string directoryPath)
        {
            Microsoft.Win32.RegistryKey registryByLocalMachineKey = null, registryByCurrentUserKey = null;
            // The Wow6432Node view is tried first, with plain Software as the fallback when that
            // node is missing.
            registryByLocalMachineKey = GetLocalMachineRegistryKey(@"Software\Wow6432Node", true);
            registryByCurrentUserKey = GetCurrentUserRegistryKey(@"Software\Wow6432Node\QRS_Diagnostic_OEM", true);

            if (registryByLocalMachineKey == null)
            {
                registryByLocalMachineKey = GetLocalMachineRegistryKey(@"Software", true);
            }

            if (registryByCurrentUserKey == null)
            {
                registryByCurrentUserKey = GetCurrentUserRegistryKey(@"Software\QRS_Diagnostic_OEM", true);
            }
                        

            if (registryByLocalMachineKey.OpenSubKey("QRS Diagnostic") == null)
            {
                return false;
            }

            // The executable path is the ApplicationLocation value with the executable name
            // appended.
            string executableFilePath = registryByLocalMachineKey.OpenSubKey(@"QRS Diagnostic\Cardioview 32").GetValue("ApplicationLocation").ToString() + @"\Office Medic.exe";
            if (!File.Exists(executableFilePath))
            {
                return false;
            }

            CreateQRSDirectory(directoryPath);

            // If neither current-user path existed, the key is created under plain Software.
            if (registryByCurrentUserKey == null)
            {
                registryByCurrentUserKey = GetCurrentUserRegistryKey(@"Software\Wow6432Node\QRS_Diagnostic_OEM", true);
                if (registryByCurrentUserKey == null)
                {
                    registryByCurrentUserKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\QRS_Diagnostic_OEM");
                }
            }

            Microsoft.Win32.RegistryKey registryKeyByLocalMachine = registryByLocalMachineKey.CreateSubKey(@"QRS_Diagnostic_OEM\Office_Medic");
            Microsoft.Win32.RegistryKey registryKeyByCurrentUser = registryByCurrentUserKey.CreateSubKey(@"Office_Medic");

            // Written as a DWORD of 1 both when missing and when it holds any other value.
            if (registryKeyByLocalMachine.GetValue("ExportOptions") == null)
            {
                registryKeyByLocalMachine.SetValue("ExportOptions", "1", Microsoft.Win32.RegistryValueKind.DWord);
            }
            else if (registryKeyByLocalMachine.GetValue("ExportOptions").ToString() != "1")
            {
                registryKeyByLocalMachine.SetValue("ExportOptions", "1", Microsoft.Win32.RegistryValueKind.DWord);
            }

            if (registryKeyByCurrentUser.GetValue("ExportOptions") == null)
            {
                registryKeyByCurrentUser.SetValue("ExportOptions", "1", Microsoft.Win32.RegistryValueKind.DWord);
            }
            else if (registryKeyByCurrentUser.GetValue("ExportOptions").ToString() != "1")
            {
                registryKeyByCurrentUser.SetValue("ExportOptions", "1", Microsoft.Win32.RegistryValueKind.DWord);
            }

            // Only set when absent, so an existing metric choice is kept.
            if (registryKeyByCurrentUser.GetValue("metric") == null)
            {
                registryKeyByCurrentUser.SetValue("metric", "0", Microsoft.Win32.RegistryValueKind.DWord);
            }

            registryKeyByLocalMachine.Close();
            registryKeyByCurrentUser.Close();
            registryByCurrentUserKey.Close();
            registryByLocalMachineKey.Close();

            return true;
        }

        /// <summary>
        /// Does nothing when the directory already exists. Otherwise it creates it, writes a
        /// command.txt print request with fixed values, and runs the program once with -a, waiting
        /// for it to exit. Any exception, including a missing registry entry, is swallowed, so
        /// callers cannot tell whether it worked.
        /// </summary>
        public static void CreateQRSDirectory(string directoryPath)
        {
            try
            {
                Microsoft.Win32.RegistryKey registryByLocalMachineKey = null;
                registryByLocalMachineKey = GetLocalMachineRegistryKey(@"Software\Wow6432Node", false);

                if (registryByLocalMachineKey == null)
                {
                    registryByLocalMachineKey = GetLocalMachineRegistryKey(@"Software", false);
                }


                string executableFilePath = registryByLocalMachineKey.OpenSubKey(@"QRS Diagnostic\Cardioview 32").GetValue("ApplicationLocation").ToString() + @"\Office Medic.exe";

                DirectoryInfo directoryInfo = new DirectoryInfo(directoryPath);
                if (!directoryInfo.Exists)
                {
                    directoryInfo.Create();

                    using (StreamWriter commandfile = new StreamWriter(directoryPath + @"\command.txt", false))
                    {
                        commandfile.WriteLine("SessionType:Spirometry^");
                        commandfile.WriteLine("SessionCommand:Print^");
                        commandfile.WriteLine("AccountNumber:Test^");
                        commandfile.WriteLine("FirstName:Test^");
                        commandfile.WriteLine("LastName:Test^");
                        commandfile.WriteLine("Session Date/Time:01/01/1900 00:00:00");

                        commandfile.Close();
                    }

                    using (System.Diagnostics.Process process = new System.Diagnostics.Process())
                    {
                        process.StartInfo.ErrorDialog = true;
                        process.StartInfo.FileName = executableFilePath;
                        process.StartInfo.Arguments = "-a";
                        process.Start();
                        process.WaitForExit();
                    }
                }
            }
            catch
            {
                // do nothing
            }
        }

        /// <summary>
        /// Overwrites commandFile with a test request, one Key:value^ line per field. Sex and Race
        /// are left out when empty, and Weight and SmokingYears when exactly "0", so a weight of
        /// "72" writes Weight:72^ and "0" writes nothing. The {0:#} format has no effect on string
        /// arguments, so values appear as passed.
        /// </summary>
        public static void PrepareTestCommand(string commandFile, string accountNo, string firstName, string lastName, string dob, string gender, string race, string height, string weight, string smokingYears)
        {
            using (StreamWriter commandfile = new StreamWriter(commandFile, false))
            {
                commandfile.WriteLine("SessionType:Spirometry^");
                commandfile.WriteLine("SessionCommand:Test^");
                commandfile.WriteLine(string.Format("AccountNumber:{0}^", accountNo));
                commandfile.WriteLine(string.Format("FirstName:{0}^", firstName));
                commandfile.WriteLine(string.Format("LastName:{0}^", lastName));
                commandfile.WriteLine(string.Format("BirthDate:{0}^", dob));

                if (!string.IsNullOrEmpty(gender))
                {
                    commandfile.WriteLine(string.Format("Sex:{0}^", gender));
                }
                if (!string.IsNullOrEmpty(race))
                {
                    commandfile.WriteLine(string.Format("Race:{0}^", race));
                }
                commandfile.WriteLine(string.Format("Height:{0:#}^", height));
                if (weight != "0")
                {
                    commandfile.WriteLine(string.Format("Weight:{0:#}^", weight));
                }
                if (smokingYears != "0")
                {
                    commandfile.WriteLine(string.Format("SmokingYears:{0}^", smokingYears));
                }

                commandfile.Close();
            }
        }

        /// <summary>
        /// Overwrites commandFile with a request to print the session identified by sessionTime and
        /// the patient fields to the PDF at pdfFilePath.
        /// </summary>
        public static void PrepareExportCommand(string commandFile, string sessionTime, string accountNo, string firstName, string lastName, string pdfFilePath)
        {
            using (StreamWriter commandfile = new StreamWriter(commandFile, false))
            {
                commandfile.WriteLine("SessionType:Spirometry^");
                commandfile.WriteLine("SessionCommand:PrintToFile^");
                commandfile.WriteLine(string.Format("Session Date/Time:{0}^", sessionTime));
                commandfile.WriteLine(string.Format("AccountNumber:{0}^", accountNo));
                commandfile.WriteLine(string.Format("FirstName:{0}^", firstName));
                commandfile.WriteLine(string.Format("LastName:{0}^", lastName));
                commandfile.WriteLine(string.Format("PDF Filename:{0}^", pdfFilePath));

                commandfile.Close();
            }
        }

        /// <summary>
        /// Blocks the calling thread until the program exits.
        /// </summary>
        public static void ExecuteQRS(string executableFilePath)
        {
            using (System.Diagnostics.Process process = new System.Diagnostics.Process())
            {
                process.StartInfo.ErrorDialog = true;
                process.StartInfo.FileName = executableFilePath;
                process.StartInfo.Arguments = "-a";
                process.Start();
                process.WaitForExit();
                process.Close();
            }
        }

        /// <summary>
        /// Returns true only when the file exists, its last write time differs from
        /// originalDatetime and its last line has a fourth tab-separated field.
        /// </summary>
        public static bool GetSessionTime(string sessionFile, DateTime originalDatetime, out string sessionTime)
        {
            sessionTime = "";

            if (File.Exists(sessionFile))
            {
                DateTime modifiedDatetime = File.GetLastWriteTime(sessionFile);

                if (originalDatetime == modifiedDatetime) return false;

                using (StreamReader sessionfile = new StreamReader(sessionFile))
                {
                    // Splitting on newline leaves an empty last element when the file ends with a
                    // newline, so the second-to-last element is the last real line. For example,
                    // "a\tb\tc\tT\n" splits into two elements, and field 3 of the first is "T".
                    string[] lines = sessionfile.ReadToEnd().Split('\n');
                    string[] lastValidLine = null;

                    if (lines.Length > 1)
                    {
                        lastValidLine = lines[lines.Length - 2].Split('\t');

                        if (lastValidLine.Length > 3)
                        {
                            sessionTime = lastValidLine[3];
                        }
                    }


                    lines = null;
                    lastValidLine = null;
                }
            }

            if (sessionTime.Trim().Length > 0)
            {
                DateTime parsedDateTime = DateTime.Now;

                if (DateTime.TryParse(sessionTime, out parsedDateTime))
                {
                    // A parsable time is rewritten as MM/dd/yyyy HH:mm:ss, while unparsable text
                    // is returned as read and still counts as success.
                    sessionTime = parsedDateTime.ToString("MM/dd/yyyy HH:mm:ss", usCulture);
                }

                return true;
            }

            return false;
        }
        #endregion
    }
}

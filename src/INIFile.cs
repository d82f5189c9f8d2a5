/*
 * Reads and writes string values in a Windows INI file through the kernel32 private-profile
 * functions, keyed by section and key. The constructor can create a missing file. Each write
 * repeats that check against Path and CreateFile, so both properties can be changed between calls.
 * Reads never create the file and throw when it is absent.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace cyviRix.Prm.AddIns
{
    /// <summary>
    /// Create a New INI file to store or load data
    /// </summary>
    public class INIFile
    {
        private string m_Path;
        private bool m_Create;
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// Leaves Path null and CreateFile false, so every read or write throws until Path is set.
        /// </summary>
        public INIFile() { }

        public INIFile(string INIPath, bool create)
        {
            if (!File.Exists(INIPath))
            {
                if (create)
                {
                    // Creates an empty file and disposes the returned stream at once, so the
                    // handle is released before the profile functions open the file.
                    File.Create(INIPath).Dispose();
                }
                else
                {
                    throw new Exception("INI path/file invalid");
                }
            }
            m_Create = create;
            m_Path = INIPath;
        }

        public string Path
        {
            get { return m_Path; }
            set { m_Path = value; }
        }

        public bool CreateFile
        {
            get { return m_Create; }
            set { m_Create = value; }
        }

        /// <summary>
        /// Write Data to the INI File
        /// </summary>
        /// <param name="Section">Section name</param>
        /// <param name="Key">Key Name</param>
        /// <param name="Value">Value Name</param>
        public void IniWriteValue(string Section, string Key, string Value)
        {
            if (!File.Exists(m_Path))
            {
                if (m_Create)
                {
                    File.Create(m_Path).Dispose();
                }
                else
                {
                    throw new Exception("INI path/file invalid");
                }
            }
            WritePrivateProfileString(Section, Key, Value, this.m_Path);
        }

        /// <summary>
        /// Read Data Value From the Ini File
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <returns>Value String</returns>
        public string IniReadValue(string Section, string Key)
        {
            if (!File.Exists(m_Path))
            {
                throw new Exception("INI path/file invalid");
            }
            // The buffer holds 255 characters, so longer values come back cut short; a missing key
            // returns the empty default.
            StringBuilder temp = new StringBuilder(255);
            GetPrivateProfileString(Section, Key, "", temp, 255, this.m_Path);
            return temp.ToString();
        }
    }
}

/*
 * Records a spirometry test through the MDW COM workstation object for the current patient and
 * imports the resulting report file as an attachment. The parameterless constructor loads settings
 * from Filepath.xml, checks through a WMI query that the configured device is present, and creates
 * the COM objects; the host then calls Init and sets Visit or Patient before calling Import.
 * Import checks the license, logs in, selects or adds the patient, passes vitals, and records the
 * test. It then polls the configured output folder for a file named with the patient ID and test
 * timestamp, reads it and deletes it. The other constructors instead wrap an existing test and
 * copy its summary fields through LoadValues.
 */
using System;
using System.Collections.Generic;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using CCMDW;
using System.Windows.Forms;
using System.Threading;
using CcBase;
using System.Diagnostics;
using System.IO;
using SpiroRevisited;
using System.Runtime.InteropServices;
using System.Management;
using cyviRix.Prm.Client.Data;
using System.Xml;
using CcTFL;
using System.Linq;
using System.Globalization;
using Patient = cyviRix.Prm.BusinessObject.Patient;

namespace cyviRix.Prm.AddIns
{
    public class WASpiro : IAddInAttachment, IAddInVisit, IAddInAppointment, IAddInPatient, IAddIn, IDisposable
    {
        private string m_ImageFile = "";
        private string m_TestID = "";
        private string m_TestType = "";
        private DateTime m_Recorded;
        private string m_RecordedBy = "";
        private string m_Location = "";
        private string m_Comment = "";
        private string m_Interpretation = "";
        private bool m_Confirmed;
        /// <summary>
        /// Holds a fresh spirometry object from the default constructor, or the wrapped test that
        /// LoadValues reads from.
        /// </summary>
        private SpiroClass m_T;
        private SPROTestClass m_SPRO;
        /// <summary>
        /// Document element of Filepath.xml; every setting is read by XPath under //welch. Only the
        /// parameterless constructor sets it.
        /// </summary>
        private readonly System.Xml.XmlElement _root;
        private TFLFileFormat fileFormat;
        private Control parent;
        private Patient patient;
        private Visit visit;
        private ListAddIn addIn;
        /// <summary>
        /// Stays null when the device is not found or the constructors that wrap a test are used,
        /// and Import then returns false before touching any setting.
        /// </summary>
        private MDW mdwobj;
        /// <summary>
        /// Login name used when the settings have no USERNAME node.
        /// </summary>
        private string m_username = "ccguest";
        private string m_password = "";
        /// <summary>
        /// Recreated on each Import run and filled by FileAttached, so attachments never carry over
        /// between runs.
        /// </summary>
        private System.Collections.ArrayList attachmentList;

        public WASpiro()
        {
            // The relative file name resolves against the process's current directory; a null
            // XmlResolver stops the reader from fetching external resources.
            XmlTextReader xmlreader = new XmlTextReader("Filepath.xml");
            xmlreader.XmlResolver = null;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(xmlreader);
            xmlreader.Close();
            _root = xmlDoc.DocumentElement;

            //Check if device is connected.
            string check = string.Format("SELECT * FROM Win32_PnPEntity WHERE DeviceID LIKE '{0}%'", _root.SelectSingleNode("//welch/SPIROMETER").InnerText);

            //Check if the device is Connected to machine
            using (ManagementObjectSearcher search = new ManagementObjectSearcher(check))
            {
                // The LIKE pattern with a trailing '%' matches any PnP device whose ID starts with
                // the configured SPIROMETER text; returning here leaves mdwobj null.
                if (search.Get().Count == 0)
                {
                    System.Windows.Forms.MessageBox.Show("Welch Allyn SpiroPerfect Spirometer not detected, please ensure the device is connected to your machine and that the device drivers have been fully installed", "Device not found", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

            }

            try
            {
                // Any failure creating the COM objects is shown to the user and swallowed, so
                // construction still completes.
                mdwobj = new MDWClass();
                fileFormat = new TFLFileFormatClass();
                m_T = new SpiroClass();
                mdwobj.BringToFront();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Welch Allyn CardioPerfect Workstation is not correctly installed, please ensure that CardioPerfect and FileLink has been installed and configured appropriately." + Environment.NewLine + Environment.NewLine + ex.ToString(), "CardioPerfect Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

        }

        public WASpiro(SpiroClass t) : this(t, "")
        {
        }

        /// <summary>
        /// Reads no settings and touches no device; LoadValues fills the summary properties from
        /// the given test.
        /// </summary>
        public WASpiro(SpiroClass t, string imagefile)
        {
            m_T = t;
            m_ImageFile = imagefile;
            LoadValues();
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only drops references; the COM release happens in Import's finally block.
        /// </summary>
        public void Dispose(bool disposing)
        {
            mdwobj = null;
            m_T = null;
            fileFormat = null;
        }

        #endregion

        public string ImageFile
        {
            get
            {
                return m_ImageFile;
            }
            set
            {
                m_ImageFile = value;
            }
        }

        public string TestID
        {
            get
            {
                return m_TestID;
            }
            set
            {
                m_TestID = value;
            }
        }

        public string TestType
        {
            get
            {
                return m_TestType;
            }
            set
            {
                m_TestType = value;
            }
        }

        public DateTime Recorded
        {
            get
            {
                return m_Recorded;
            }
            set
            {
                m_Recorded = value;
            }
        }

        public string RecordedBy
        {
            get
            {
                return m_RecordedBy;
            }
            set
            {
                m_RecordedBy = value;
            }
        }

        public string Location
        {
            get
            {
                return m_Location;
            }
            set
            {
                m_Location = value;
            }
        }

        public string Comment
        {
            get
            {
                return m_Comment;
            }
            set
            {
                m_Comment = value;
            }
        }

        public string Interpretation
        {
            get
            {
                return m_Interpretation;
            }
            set
            {
                m_Interpretation = value;
            }
        }

        public bool Confirmed
        {
            get
            {
                return m_Confirmed;
            }
            set
            {
                m_Confirmed = value;
            }
        }

        public SPROTestClass SPRO
        {
            get
            {
                return m_SPRO;
            }
            set
            {
                m_SPRO = value;
            }
        }

        #region IAddIn Members


        public void Init(ListAddIn addIn, IWin32Window parent)
        {
            this.addIn = addIn;
            this.parent = parent as Control;
        }

        #endregion

        #region IAddInPatient Members

        public Patient Patient
        {
            get
            {
                return patient;
            }
            set
            {
                patient = value;
            }
        }

        #endregion

        #region IAddInVisit Members

        public Visit Visit
        {
            get
            {
                return visit;
            }
            set
            {
                // Setting a visit also replaces the patient, so a Patient set earlier is
                // overwritten.
                visit = value;
                if (visit != null)
                {
                    patient = visit.Patient;
                }
            }
        }

        public Appointment Appointment
        {
            get
            {
                return visit.Appointment;
            }
            set
            {
                // Always throws, so the host must supply a Visit instead of an Appointment.
                throw new ApplicationException("This AddIn cannot work without a Visit");
            }
        }

        #endregion

        #region IAddInAttachment members

        /// <summary>
        /// Returns true only when at least one report file was attached; every out value is reset
        /// first, so each false return leaves attachmentInfos null.
        /// </summary>
        public bool Import(out global::cyviRix.Prm.Client.Interfaces.IAddIn_AttachmentInfo[] attachmentInfos, ref Guid attachmentTypeUid, out bool includeInSummary, out Dictionary<string, object> structuredData)
        {

            attachmentInfos = null;
            attachmentTypeUid = Guid.Empty;
            includeInSummary = false;
            structuredData = null;
           
            //AddIn License valdiation.
            if (!((ICurrentUserBase)PrmApplication.ApplicationContext.CurrentUser).ValidateLicense("WASPIRO", this.parent, this.addIn.Name, "your reseller", false))
            {
                return false;
            }

            if (mdwobj == null)
            {
                return false;
            }

            // Snapshot taken before any login; the finally block closes the main window of the
            // first process in this snapshot only.
            var CCProc = Process.GetProcessesByName("mdw");

            //Fetch the  Credentials

            XmlNode USERNAME = _root.SelectSingleNode("//welch/USERNAME");
            XmlNode PASSWORD = _root.SelectSingleNode("//welch/PASSWORD");

            // Missing USERNAME or PASSWORD nodes keep the values already held.
            if (USERNAME != null)
            {
                m_username = USERNAME.InnerText;
            }

            if (PASSWORD != null)
            {

                m_password = PASSWORD.InnerText;
            }

            // Log in to CardioPerfect.
            mdwobj.Login(m_username, m_password);

            XmlNode cppath = _root.SelectSingleNode("//welch/CPFILEPATH");

            var proc = Process.GetProcessesByName("CPFileLink");

            // A CPFileLink process without a main window counts as not running, and the CPFILEPATH
            // text is then started as a new process.
            if (proc == null || proc.Length == 0 || proc[0].MainWindowHandle == IntPtr.Zero)
            {
                if (cppath.FirstChild != null)
                {
                    var process = Process.Start(cppath.FirstChild.Value);
                }
            }

            try
            {
              
                CcBase.Patient cppatient = new PatientClass();
                Person person = patient.Person;
                attachmentList = new System.Collections.ArrayList();
                IAddIn_AttachmentInfo attachmentInfo = new IAddIn_AttachmentInfo();
                mdwobj.Login(m_username, m_password);

                // The patient's ExternalID is the key in the workstation: a match is selected,
                // otherwise a new record is built below and added.
                if (mdwobj.PatientExists(patient.ExternalID.ToString()))
                {
                    mdwobj.SelectPatient(patient.ExternalID.ToString());
                }
                else
                {
                    //Assigning cardioperfect patient values
                    cppatient.Number = patient.ExternalID.ToString();

                    cppatient.Name.Last = patient.Person.LastName;
                    cppatient.Name.First = patient.Person.FirstName;
                    cppatient.Name.Middle = patient.Person.MiddleName;
                    cppatient.Birthdate = (System.DateTime)patient.Person.Birthdate;

                    if (patient.Person.Gender != null)
                    {
                        // Gender maps by its name text; any name other than "Male" or "Female", or
                        // no gender at all, becomes Undefined.
                        if (patient.Person.Gender.Name == "Male")
                            cppatient.Gender = CcBase.Gender.Male;
                        else if (patient.Person.Gender.Name == "Female")
                            cppatient.Gender = CcBase.Gender.Female;
                        else
                            cppatient.Gender = CcBase.Gender.Undefined;
                    }
                    else
                    {
                        cppatient.Gender = CcBase.Gender.Undefined;
                    }

                    if (patient.Person.Address1 != null)
                    {
                        // Both address lines are joined with one space, so "12 Main St" with an
                        // empty second line becomes "12 Main St " with a trailing space.
                        string address = string.IsNullOrEmpty(patient.Person.Address1.Address1) ? "" : patient.Person.Address1.Address1;
                        address += " ";
                        address += string.IsNullOrEmpty(patient.Person.Address1.Address2) ? "" : patient.Person.Address1.Address2;

                        cppatient.Address.Street = address;
                        cppatient.Address.City = patient.Person.Address1.City;
                        cppatient.Address.State = patient.Person.Address1.State;
                        cppatient.Address.ZipCode = patient.Person.Address1.Zip;
                        cppatient.Address.Country = patient.Person.Address1.Country;
                    }

                    if (patient.Person.Phone1 != null)
                    {
                        cppatient.ContactInfo.Phone1 = patient.Person.Phone1.PhoneNumber;
                    }

                    cppatient.ContactInfo.Email = patient.Person.Email1;

                    // The code-based mapping is tried first; the race name is the fallback, then
                    // the "Unkown" spelling, which must match the switch case below.
                    string race = ConvertFromMelvoriaCode(patient.Person);

                    if (string.IsNullOrEmpty(race))
                    {
                        if (patient.Person.PrimaryRace != null)
                        {
                            race = patient.Person.PrimaryRace.Name;
                        }
                        else
                        {
                            race = "Unkown";
                        }
                    }

                    // Strings from both sources map here; for example, code 3 gives "Asian", which
                    // becomes AsianPacificIslander, while an unlisted name becomes Other.
                    switch (race)
                    {
                        case "American-Indian": case "American Indian or Alaska Native":
                            cppatient.Race = CcBase.EthnicCode.AmericanIndian;
                            break;
                        case "Asian": case "Native Hawaiian or Other Pacific Islander":
                            cppatient.Race = CcBase.EthnicCode.AsianPacificIslander;
                            break;
                        case "Black": case "Black or African American":
                            cppatient.Race = CcBase.EthnicCode.Black;
                            break;
                        case "White":
                            cppatient.Race = CcBase.EthnicCode.White;
                            break;
                        case "Hispanic":
                            cppatient.Race = CcBase.EthnicCode.Hispanic;
                            break;
                        case "Unkown":
                            cppatient.Race = CcBase.EthnicCode.Unknown;
                            break;
                        default:
                            cppatient.Race = CcBase.EthnicCode.Other;
                            break;
                    }

                    mdwobj.Login(m_username, m_password);
                    
                    //Add the patient information to Cardioperfect
                    mdwobj.AddPatient(cppatient);

                    // Select the newly added patient to perform the test.
                    mdwobj.SelectPatient(patient.ExternalID.ToString());
                }

                // Lets pending window messages run between the blocking COM calls.
                System.Windows.Forms.Application.DoEvents();

                // Pass the recorded weight and height to the spirometry test.
                if (visit != null && visit.Vital != null)
                {
                    // Zero or negative vitals are skipped; height becomes a whole number by
                    // Convert.ToInt32 rounding, so 170.5 cm gives 170 and 171.5 cm gives 172.
                    if (visit.Vital.WeightKgs > 0)
                    {
                        mdwobj.Patient.Weight = new WeightClass();


                        mdwobj.Patient.Weight.Kilogram = visit.Vital.WeightKgs;
                    }

                    if (visit.Vital.HeightCms > 0)
                    {
                        mdwobj.Patient.Height = new HeightClass();

                        mdwobj.Patient.Height.Centimeter = Convert.ToInt32(visit.Vital.HeightCms);
                    }
                }

                // The host form gives up topmost status and moves behind other windows so the test
                // screen can be seen.
                parent.FindForm().TopMost = false;
                parent.FindForm().SendToBack();
                mdwobj.RecordTest(CcBase.TestType.Aspirometry);

                // When no current test exists, nothing is polled and Import returns false because
                // attachmentInfos is still null.
                if (mdwobj.CurrentTest() != null)
                {

                    System.Windows.Forms.Application.DoEvents();


                    XmlNode cpwapath = _root.SelectSingleNode("//welch/WAPATH");
                    //The directory where the Welch Allyn CPWKS user (field user %CCWKSu) data is saved used by the WA software. 
                    DirectoryInfo d = new DirectoryInfo(cpwapath.FirstChild.Value);

                    // Creating the folder keeps GetFiles in FileAttached from failing on a missing
                    // directory.
                    if (!d.Exists)
                    {
                        d.Create();
                    }

                    XmlNode cpWaextn = _root.SelectSingleNode("//welch/FILEEXTENSION");
                    // Falls back to TIF when the node is missing or empty; the value serves both
                    // as the file search pattern and as the attachment content type.
                    string fileExtension = (cpWaextn != null && cpWaextn.FirstChild != null && !string.IsNullOrEmpty(cpWaextn.FirstChild.Value)) ? cpWaextn.FirstChild.Value : "TIF"; //File extension of the CardioPerfect data file output, such as PDF, TIF, PDF/TIF, PDF/TIF/XML, TDF, XML.
                                                                                                                                                
                    // Polls once a second for up to 90 tries, stopping at the first matching file;
                    // if none appears, attachmentInfos stays null and the result is false.
                    for (Int32 i = 90; i > 0; i--)
                    {
                        Thread.Sleep(TimeSpan.FromSeconds(1));
                        if (this.FileAttached(ref attachmentInfos, ref attachmentInfo, d, mdwobj.CurrentTest().DateTime, fileExtension))
                        {
                            break;
                        }
                    }

                }
            }

            catch (Exception se)
            {
                ExceptionUI.DisplayException(se);
                return false;
            }
            finally
            {
                // Repeats the release until the COM reference count reaches zero.
                do

                { }

                while (Marshal.ReleaseComObject(mdwobj) > 0);

                // Closes the snapshot process only if it is still running; its main window is
                // asked to close, not killed.
                if (CCProc.Length != 0 && (CCProc[0].HasExited == false))
                {
                    CCProc[0].CloseMainWindow();
                }
            }
            return attachmentInfos != null;
        }

        /// <summary>
        /// Returns an empty string when there is no primary race, when reading the code throws
        /// NullReferenceException, or for codes outside 0 to 5; for example, code 2 gives "Black".
        /// </summary>
        private string ConvertFromMelvoriaCode(Person person)
        {
            if (person.PrimaryRace == null)
                return string.Empty;

            try
            {
                // The read only probes whether the code can be reached; the value is read again in
                // the switch.
                short race = person.PrimaryRace.MelvoriaCode;
            }
            catch (NullReferenceException)
            {
                return string.Empty;
            }

            switch (person.PrimaryRace.MelvoriaCode)
            {
                case 0: return "Unkown";
                case 1: return "White";
                case 2: return "Black";
                case 3: return "Asian";
                case 4: return "American-Indian";
                case 5: return "Hispanic";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// A file matches when its name contains "_", the ExternalID, "_" and the 14-digit
        /// yyyyMMddHHmmss test timestamp; for ExternalID 42 that is "_42_" followed by those
        /// digits.
        /// </summary>
        private bool FileAttached(ref global::cyviRix.Prm.Client.Interfaces.IAddIn_AttachmentInfo[] attachmentInfos, ref global::cyviRix.Prm.Client.Interfaces.IAddIn_AttachmentInfo attachmentInfo, DirectoryInfo dir, DateTime testTimeStamp, string fileExtension)
        {
            foreach (FileInfo file in dir.GetFiles(string.Format("*.{0}", fileExtension)))
            {
                if (file.Name.Contains(string.Format("_{0}_{1}", patient.ExternalID, testTimeStamp.ToString("yyyyMMddHHmmss"))))
                {
                    FileStream fileStream;
                    try
                    {
                        fileStream = new FileStream(file.FullName,
                                   FileMode.Open, FileAccess.Read);
                    }
                    catch (IOException)
                    {
                        // A file that cannot be opened yet returns false, so the poll in Import
                        // tries again a second later.
                        return false;
                    }

                    var br
                            = new BinaryReader(fileStream);

                    // Reads the whole file in one call, with the length cast to int.
                    attachmentInfo.buffer = br.ReadBytes((int)file.Length);
                    // The stored name is rebuilt with a SPIRO_ prefix and no extension; the
                    // extension goes into contentType with a leading dot.
                    attachmentInfo.filename = string.Format("SPIRO_{0}_{1}", patient.ExternalID, testTimeStamp.ToString("yyyyMMddHHmmss"));
                    attachmentInfo.contentType = "." + fileExtension;
                    attachmentList.Add(attachmentInfo);
                    // The output array is rebuilt from the list on each success.
                    attachmentInfos = (IAddIn_AttachmentInfo[])attachmentList.ToArray(typeof(IAddIn_AttachmentInfo));
                    fileStream.Close();
                    // The source file is deleted once read, so a later Import cannot attach the
                    // same report again.
                    file.Delete();

                    return true;
                }
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Copies the summary fields from m_T, keeping the last interpretation in the list; only
        /// Aspirometry tests get the "SPRO" type and a SPROTestClass wrapper, and any other type
        /// becomes "UNK".
        /// </summary>
        private void LoadValues()
        {
           
            if (m_T != null)
            {
                IPersistent2 p = m_T as IPersistent2;
                m_TestID = p.GetIdAsString();
                m_Recorded = m_T.DateTime;
                if (m_T.RecordedBy != null)
                {
                    m_RecordedBy = m_T.RecordedBy.UserName;
                }
                if (m_T.Location != null)
                {
                    m_Location = m_T.Location.Name;
                }
                m_Comment = m_T.Comment;
                if (m_T.Interpretations.Count > 0)
                {
                    m_Interpretation = m_T.Interpretations[m_T.Interpretations.Count - 1].Text;
                }
                m_Confirmed = m_T.Confirmed();
                if (m_T.TestType == CcBase.TestType.Aspirometry)
                {
                    m_TestType = "SPRO";
                    m_SPRO = new SPROTestClass((SpiroClass)Marshal.CreateWrapperOfType(m_T, typeof(SpiroClass)));
                }
                else
                {
                    m_TestType = "UNK";
                }
            }

        }


        /// <summary>
        /// The nullval sentinel passes through unchanged; other values are divided with integer
        /// truncation, so val 157 and factor 10 give 15.
        /// </summary>
        private int Scale(int val, int factor, int nullval)
        {
            int result = nullval;
            if (val != nullval)
            {
                result = val / factor;
            }
            return result;
        }


        private String SplitJoinDateForm(string sDate)
        {
            // Null or empty input, or any text containing "1/1/0001", gives an empty string;
            // otherwise the parsed date is shifted by GetDayLightTime first.
            if (!string.IsNullOrEmpty(sDate) && sDate.IndexOf("1/1/0001") == -1)
            {
                DateTime date = GetDayLightTime(DateTime.Parse(sDate));
                string YYYY = date.Year.ToString();
                string MM = date.Month.ToString();
                // Month and day are zero-padded to two digits, so month 3 and day 5 give "03" and
                // "05" in the yyyyMMdd result.
                if (MM.Length == 1)
                    MM = "0" + MM;
                string DD = date.Day.ToString();
                if (DD.Length == 1)
                    DD = "0" + DD;

                return YYYY + MM + DD;
            }
            else
                return string.Empty;
        }



        /// <summary>
        /// Adds the local UTC offset of RawDate, then corrects it by one hour when the DST state of
        /// now and of RawDate differ under GetDayLightDateRange's rule.
        /// </summary>
        private DateTime GetDayLightTime(DateTime RawDate)
        {
            //get daylightsaving value from local
            DateTime result;
            DateTime[] dstRange = GetDayLightDateRange(DateTime.Now.Year);
            DaylightTime localDaylightTime = new DaylightTime(dstRange[0], dstRange[1], new TimeSpan(1, 0, 0));

            dstRange = GetDayLightDateRange(RawDate.Year);
            DaylightTime currentDaylightTime = new DaylightTime(dstRange[0], dstRange[1], new TimeSpan(1, 0, 0));

            if (TimeZone.IsDaylightSavingTime(DateTime.Now, localDaylightTime))
            {
                if (TimeZone.IsDaylightSavingTime(RawDate, currentDaylightTime))
                {
                    result = RawDate.Add(TimeZone.CurrentTimeZone.GetUtcOffset(RawDate));
                }
                else
                {
                    // Now is in DST but RawDate is not, so an hour is added; an offset of -5 hours
                    // becomes -4 hours.
                    result = RawDate.Add(TimeZone.CurrentTimeZone.GetUtcOffset(RawDate) + new TimeSpan(1, 0, 0));
                }
            }
            else
            {
                if (TimeZone.IsDaylightSavingTime(RawDate, currentDaylightTime))
                {
                    // RawDate is in DST but now is not, so an hour is taken off; an offset of -5
                    // hours becomes -6 hours.
                    result = RawDate.Add(TimeZone.CurrentTimeZone.GetUtcOffset(RawDate) - new TimeSpan(1, 0, 0));
                }
                else
                {
                    result = RawDate.Add(TimeZone.CurrentTimeZone.GetUtcOffset(RawDate));
                }
            }
            return result;
        }

        /// <summary>
        /// Returns midnight of the first Sunday in April and of the last Sunday in October for the
        /// year, stepping one day at a time from April 1 and October 31.
        /// </summary>
        public DateTime[] GetDayLightDateRange(int iYear)
        {
            DateTime firstSunday = new DateTime(iYear, 4, 1);
            while (firstSunday.DayOfWeek != DayOfWeek.Sunday)
            {
                firstSunday = firstSunday.Add(new TimeSpan(1, 0, 0, 0));
            }

            DateTime lastSunday = new DateTime(iYear, 10, 31);
            while (lastSunday.DayOfWeek != DayOfWeek.Sunday)
            {
                lastSunday = lastSunday.Subtract(new TimeSpan(1, 0, 0, 0));
            }
            return new DateTime[] { firstSunday, lastSunday };
        }

        public void Display(ref global::cyviRix.Prm.Client.Interfaces.IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified)
        {
            // Always throws, so attachments from this add-in cannot be displayed through it.
            throw new NotSupportedException("The Display method has not been implemented for " + this.GetType().ToString(), null);
        }

    }
}

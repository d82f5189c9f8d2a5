/*
 * Adds ECG recording to the host application as an add-in. Import checks licensing, logs into an
 * external workstation through the MDW COM object with credentials from Filepath.xml, selects or
 * creates the host patient there and starts an ECG recording. It then polls a configured folder
 * for the exported file and returns its bytes as an attachment. The parameterless constructor
 * loads Filepath.xml into _root, looks for a matching Plug and Play device through WMI and creates
 * the COM objects, all of which Import relies on. The host must call Init and set Patient, Visit
 * or Appointment before Import, which uses the parent control's form and the patient's ExternalID
 * and Person data, while the ECGClass constructors instead copy an existing test into the public
 * properties through LoadValues.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Management;
using System.IO;
using System.Linq;
using System.Threading;

using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.Interfaces;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;

using TestType = CcBase.TestType;
using Patient = cyviRix.Prm.BusinessObject.Patient;

using CCMDW;
using CcBase;
using CcTFL;
using CcEcg;
using System.Runtime.InteropServices.ComTypes;

namespace cyviRix.Prm.AddIns
{
    /// <summary>
    /// Implements the host's add-in interfaces; Import is the working entry point, and Display
    /// always throws.
    /// </summary>
    public class WAECG : IAddInAttachment, IAddInVisit, IAddInAppointment, IAddInPatient, IAddIn, IDisposable
    {
        #region Data

        /// <summary>
        /// Set by Init; Import calls FindForm on it to push the host form behind the recording
        /// window.
        /// </summary>
        private Control parent;
        /// <summary>
        /// Stays null when the parameterless constructor finds no matching device or creating the
        /// COM object throws, and Import then returns false.
        /// </summary>
        private MDW mdwobj;

        /// <summary>
        /// Created together with the other COM objects and cleared by Dispose(bool).
        /// </summary>
        private TFLFileFormat fileFormat;
        
        /// <summary>
        /// The CardioPerfect test object represented in this AddIn.
        /// </summary>
        private ECGClass m_T;

        private string m_ImageFile = "";
        /// <summary>
        /// Filled by LoadValues from the test's persistent id string.
        /// </summary>
        private string m_TestID = "";
        /// <summary>
        /// RECG for an ECG test and UNK for anything else, as set by LoadValues.
        /// </summary>
        private string m_TestType = "";
        private Patient patient;
        private Visit visit;
        private DateTime m_Recorded;
        private string m_RecordedBy = "";
        private string m_Location = "";
        private string m_Comment = "";
        /// <summary>
        /// Holds only the text of the last entry in the test's Interpretations list.
        /// </summary>
        private string m_Interpretation = "";
        private bool m_Confirmed;
        /// <summary>
        /// Wraps the test only when its type is ECG; otherwise it keeps its previous value, null on
        /// a new instance.
        /// </summary>
        private RECGTestClass m_RECG;
        /// <summary>
        /// Only the parameterless constructor assigns it; Import reads the welch nodes from it on
        /// every call.
        /// </summary>
        private readonly XmlElement _root;
        private ListAddIn addIn;

        /// <summary>
        /// Recreated on each Import so files from an earlier call do not carry over; FileAttach
        /// appends to it.
        /// </summary>
        private ArrayList attachmentList;

        /// <summary>
        /// Default login name, replaced by the text of welch/USERNAME when that node exists.
        /// </summary>
        private string m_username = "ccguest";
        /// <summary>
        /// Replaced by the text of welch/PASSWORD when that node exists.
        /// </summary>
        private string m_password = "";

        #endregion

        #region Public Methods

        public WAECG()
        {

            // A relative path, so the file is looked up in the process's current directory.
            var reader = new XmlTextReader("Filepath.xml");
            // A null resolver keeps the reader from fetching external entities or DTDs referenced
            // in the file.
            reader.XmlResolver = null;
            XmlDocument doc = new XmlDocument();
            doc.Load(reader);
            reader.Close();
            _root = doc.DocumentElement;

            // Matches Plug and Play devices whose DeviceID starts with the text of welch/ECG; if
            // that node is missing, InnerText is read on null and throws.
            String query = string.Format("SELECT * FROM Win32_PnPEntity WHERE DeviceID LIKE '{0}%'", _root.SelectSingleNode("//welch/ECG").InnerText);
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
            {
                // No matching device shows a warning and returns before any COM object is created,
                // which leaves mdwobj null.
                if (searcher.Get().Count == 0)
                {
                    MessageBox.Show("Welch Allyn ECG not detected, please ensure the device is connected to your machine and that the device drivers have been fully installed", "Device not found", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // Creation failures are caught and shown with the full exception text; any object
            // created before the failing one keeps its value.
            try
            {
                mdwobj = new MDWClass();
                fileFormat = new TFLFileFormatClass();
                m_T = new ECGClass();
                mdwobj.BringToFront();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Welch Allyn CardioPerfect Workstation is not correctly installed, please ensure that CardioPerfect and FileLink has been installed and configured appropriately." + Environment.NewLine + Environment.NewLine + ex.ToString(), "CardioPerfect Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Initializes a new instance of the WAECG class and uses the 
        /// TestObject to set all defaults.
        /// </summary>
        /// <param name="t">A ECGClass object.</param>
        public WAECG(ECGClass t) : this(t, "") { }

        /// <summary>
        /// Initializes a new instance of the WAECG class and uses the 
        /// TestObject to set all defaults.
        /// </summary>
        /// <param name="t">A ECGClass object.</param>
        /// <param name="imagefile">A string of the ECG image hard path.</param>
        public WAECG(ECGClass t, string imagefile)
        {
            // Only LoadValues runs on this path; _root, mdwobj and parent stay unset.
            m_T = t;
            m_ImageFile = imagefile;
            LoadValues();
        }

        public void Dispose()
        {
            Dispose(true);   // true means we have called dispose
            GC.SuppressFinalize(this);
        }

        public void Dispose(bool disposing)
        {
            // Only clears these two references; the disposing flag is not read and mdwobj is left
            // as it is.
            m_T = null;
            fileFormat = null;
        }

        public string ImageFile
        {
            get { return m_ImageFile; }
            set { m_ImageFile = value; }
        }

        public string TestID
        {
            get { return m_TestID; }
            set { m_TestID = value; }
        }

        public string TestType
        {
            get { return m_TestType; }
            set { m_TestType = value; }
        }

        public DateTime Recorded
        {
            get { return m_Recorded; }
            set { m_Recorded = value; }
        }

        public string RecordedBy
        {
            get { return m_RecordedBy; }
            set { m_RecordedBy = value; }
        }

        public string Location
        {
            get { return m_Location; }
            set { m_Location = value; }
        }

        public string Comment
        {
            get { return m_Comment; }
            set { m_Comment = value; }
        }

        public string Interpretation
        {
            get { return m_Interpretation; }
            set { m_Interpretation = value; }
        }

        public bool Confirmed
        {
            get { return m_Confirmed; }
            set { m_Confirmed = value; }
        }

        public RECGTestClass RECG
        {
            get { return m_RECG; }
            set { m_RECG = value; }
        }

        #endregion

        #region IAddIn Implementation

        /// <summary>
        /// The window must be a Control, or the cast throws InvalidCastException.
        /// </summary>
        public void Init(ListAddIn addIn, IWin32Window parent)
        {
            this.addIn = addIn;
            this.parent = (Control)parent;
        }

        #endregion

        #region IAddInPatient Implementation

        /// <summary>
        /// sets the patient to use for AddIn functionality.
        /// </summary>
        public Patient Patient
        {
            get { return patient; }
            set { patient = value; }
        }

        /// <summary>
        /// Sets the appointment to use for AddIn functionality. Setting the appointment
        /// initializes the following Api properties:
        /// 1) Patient
        /// </summary>
        public Appointment Appointment
        {
            // The getter always returns null; the setter only copies the appointment's patient and
            // ignores a null appointment.
            get { return null; }
            set
            {
                if (value != null)
                {
                    patient = value.Patient;
                }
            }
        }

        /// <summary>
        /// Sets the Visit to use for AddIn functionality. Setting the visit initializes the
        /// following API properties:
        /// 1) Patient
        /// </summary>
        public Visit Visit
        {
            get { return visit; }
            set
            {
                // A null visit clears visit but keeps the previously set patient.
                visit = value;
                if (visit != null)
                {
                    patient = visit.Patient;
                }
            }
        }

        #endregion

        #region IAddIn_Attachment Implementation

        /// <summary>
        /// Called when the attachment has been created and needs to be imported into
        /// PRM.
        /// </summary>
        /// <param name="attachmentInfos">Out: The information about the attachment to
        /// be imported.</param>
        /// <param name="attachmentTypeUid">InOut: The system Uid of the AttachmentType
        /// attribute. If this value is System.Guid.Empty upon entering this function then
        /// the system will prompt the user for the attachment type. If set, the system
        /// will use the value and not prompt the user for the type.</param>
        /// <param name="includeInSummary">Out: If true the imported attachment may be
        /// included in any visit summary created for the patient. This can be used to
        /// indicate that the AddIn has given special processing to the attachment and that
        /// it should be treated seperate from a typical aatchment.</param>
        /// <param name="structuredData">Out: Any structured data the AddIn has created
        /// as a result of processing the attachment.</param>
        /// <returns>True if the information is to be imported into the system, False
        /// if the information is to be discarded.</returns>
        public bool Import(out IAddIn_AttachmentInfo[] attachmentInfos,
            ref Guid attachmentTypeUid, out bool includeInSummary,
            out Dictionary<string, object> structuredData)
        {
            // Outputs are set first so every early return leaves defaults; attachmentTypeUid
            // becomes Guid.Empty, which under the contract above makes the host prompt for the
            // type.
            attachmentInfos = null;
            attachmentTypeUid = Guid.Empty;
            includeInSummary = false;
            structuredData = null;

            // A nonzero count under either license name lets the import go ahead.
            if (((ICurrentUserBase)PrmApplication.ApplicationContext.CurrentUser).GetLicenseCount("WAECG") == 0 &&
                ((ICurrentUserBase)PrmApplication.ApplicationContext.CurrentUser).GetLicenseCount("WAEKG") == 0)
            {
                MessageBox.Show(parent, "Welch Allyn ECG not licensed", "Not licensed", MessageBoxButtons.OK);
                return false;
            }

            if (mdwobj == null)
            {
                return false;
            }

            // Captured before login, so it lists only mdw processes already running; the finally
            // block kills the first one if it is still alive.
            Process[] processes = Process.GetProcessesByName("mdw");

            var node = _root.SelectSingleNode("//welch/USERNAME");
            var node1 = _root.SelectSingleNode("//welch/PASSWORD");
            if (node != null)
            {
                m_username = node.InnerText;
            }
            if (node1 != null) m_password = node1.InnerText;

            mdwobj.Login(m_username, m_password);

            var node2 = _root.SelectSingleNode("//welch/CPFILEPATH");
            Process p = null;
            // When CPFILEPATH has a child node, its text is started as a process, and the handle
            // is kept so finally can kill it; a missing CPFILEPATH node throws here, outside the
            // try.
            if (node2.FirstChild != null) p = Process.Start(node2.FirstChild.Value);

            try
            {
                var p1 = new PatientClass();
                Person person = patient.Person;

                attachmentList = new ArrayList();

                IAddIn_AttachmentInfo attachmentInfo = new IAddIn_AttachmentInfo();

                // for use in import
                if (visit != null)
                {
                    VitalInfo vitalSigns = visit.Vital;
                    if (vitalSigns != null)
                    {
                        int feet;
                        int inches;
                        vitalSigns.Height(out feet, out inches);
                        int pounds;
                        int ounces;
                        vitalSigns.Weight(out pounds, out ounces);
                    }
                }

                mdwobj.Login(m_username, m_password);

                // The host's ExternalID, as a string, is the patient number on the workstation: an
                // existing record is selected, otherwise one is built from the host Person, added
                // and then selected.
                if (mdwobj.PatientExists((patient.ExternalID).ToString()))
                {
                    mdwobj.SelectPatient(patient.ExternalID.ToString());
                }
                else
                {
                    p1.Number = patient.ExternalID.ToString();
                    p1.Name.Last = patient.Person.LastName;
                    p1.Name.First = patient.Person.FirstName;
                    p1.Name.Middle = patient.Person.MiddleName;
                    p1.Birthdate = (DateTime)patient.Person.Birthdate;

                    if (patient.Person.Gender != null)
                    {
                        // Only the exact, case-sensitive names Male and Female map; any other
                        // name, or no gender, becomes Unknown.
                        if (patient.Person.Gender.Name == "Male") p1.Gender = Gender.Male;
                        else if (patient.Person.Gender.Name == "Female") p1.Gender = Gender.Female;
                        else p1.Gender = Gender.Unknown;
                    }
                    else { p1.Gender = Gender.Unknown; }
                    if (patient.Person.Address1 != null)
                    {
                        // Joins the two address lines with a space, so a line one of "12 Main St"
                        // and an empty line two give "12 Main St " with a trailing space.
                        string streetString = string.IsNullOrEmpty(patient.Person.Address1.Address1) ? "" : patient.Person.Address1.Address1;
                        streetString += " ";
                        streetString += string.IsNullOrEmpty(patient.Person.Address1.Address2) ? "" : patient.Person.Address1.Address2;
                        p1.Address.Street = streetString;
                        p1.Address.City = patient.Person.Address1.City;
                        p1.Address.State = patient.Person.Address1.State;
                        p1.Address.ZipCode = patient.Person.Address1.Zip;
                        p1.Address.Country = patient.Person.Address1.Country;
                    }
                    if (patient.Person.Phone1 != null) p1.ContactInfo.Phone1 = patient.Person.Phone1.PhoneNumber;
                    p1.ContactInfo.Email = patient.Person.Email1;
                    if (patient.Person.PrimaryRace != null)
                    {
                        // Exact name matches only; any other race name, or none, becomes Other.
                        if (patient.Person.PrimaryRace.Name == "American-Indian") p1.Race = EthnicCode.NatAmIndian;
                        else if (patient.Person.PrimaryRace.Name == "Asian") p1.Race = EthnicCode.Asian;
                        else if (patient.Person.PrimaryRace.Name == "Black") p1.Race = EthnicCode.Black;
                        else p1.Race = EthnicCode.Other;
                    }
                    else
                    {
                        p1.Race = EthnicCode.Other;
                    }

                    mdwobj.Login(m_username, m_password);

                    mdwobj.AddPatient(p1);
                    mdwobj.SelectPatient(patient.ExternalID.ToString());
                }

                // setting topmost to false solves focus issue for ECG form in CardioPerfect.
                parent.FindForm().TopMost = false;
                // Together with the line above, keeps the host form from covering the recording
                // window.
                parent.FindForm().SendToBack();

                try
                {
                    // A failure to start recording is shown but does not stop the import; the
                    // folder is still polled.
                    mdwobj.RecordTest(CcBase.TestType.ECG);
                }
                catch (System.Exception ex)
                {
                    ExceptionUI.DisplayException(ex);
                }

                //get the path and extension from xml
                node2 = _root.SelectSingleNode("//welch/WAPATH");
                // WAPATH must exist and have a child node; Create does nothing when the directory
                // already exists.
                var dir = new System.IO.DirectoryInfo(node2.FirstChild.Value);
                dir.Create();

                string fileExtension;

                // if either the node is null or the node has padding but no text, just default to tif
                node2 = _root.SelectSingleNode("//welch/FILEEXTENSION");
                // For example, an element containing PDF gives PDF, while an empty element gives
                // TIF.
                if (node2 != null && node2.FirstChild != null && !string.IsNullOrEmpty(node2.FirstChild.Value)) fileExtension = node2.FirstChild.Value;
                else fileExtension = "TIF";

                // Fills attachmentInfos only when a matching file appears; otherwise it stays null
                // and the method returns false.
                FileAttach(ref attachmentInfos, ref attachmentInfo, dir, fileExtension);
            }
            catch (System.Exception ex)
            {
                ExceptionUI.DisplayException(ex);
                return false;
            }
            finally
            {
                // Runs whether the import succeeds or fails, closing the process that was already
                // running and the started program.
                if (processes.Length > 0 && !processes[0].HasExited) processes[0].Kill();
                if (p != null && !p.HasExited) p.Kill();
            }

            return attachmentInfos != null;
        }


        /// <summary>
        /// Polls dir for files with the extension and imports each one whose name contains ECG_,
        /// the patient's ExternalID and the current test's timestamp, deleting it afterwards.
        /// </summary>
        private void FileAttach(ref IAddIn_AttachmentInfo[] attachmentInfos,
                ref IAddIn_AttachmentInfo attachmentInfo, DirectoryInfo dir, string fileExtension)
        {
            var files = new FileInfo[0];

            // The sleep comes before each check, so even a file that is already there waits 10
            // seconds; 18 empty checks take about three minutes, after which files is empty and
            // nothing is attached.
            for (int i = 0; i < 18; i++)
            {

                Thread.Sleep(TimeSpan.FromSeconds(10));
                files = dir.GetFiles("*." + fileExtension);

                if (files.Any())
                {
                    break;
                }
            }

            foreach (FileInfo file in files)
            {
                // Formatted as yyyyMMddHHmmss; for example, a test at 14:05:09 ends in 140509.
                var dt = mdwobj.CurrentTest().DateTime.ToString("yyyyMMddHHmmss");
                
                // the external id in the file name allows multiple ecg tests
                if (file.Name.IndexOf("ECG_" + patient.ExternalID + "_" + dt, StringComparison.Ordinal) >= 0)
                {
                    // The match is an ordinal substring test, so text may come before or after
                    // ECG_<id>_<timestamp>; the name stored here leaves out the extension, which
                    // goes into contentType.
                    attachmentInfo.filename = string.Format("ECG_{0}_{1}",  patient.ExternalID,dt);

                    attachmentInfo.contentType = "." + fileExtension;
                
                    long numBytes = file.Length;
                    var fStream = new FileStream(file.FullName, FileMode.Open, FileAccess.Read);
                    var br = new BinaryReader(fStream);
                    // Reads the whole file in one call; the int cast caps the length that can be
                    // requested.
                    byte[] buf = br.ReadBytes((int)numBytes);
                    attachmentInfo.buffer = buf;
                    attachmentList.Add(attachmentInfo);

                    // Rebuilt after each match so the output holds every entry added so far.
                    attachmentInfos = (IAddIn_AttachmentInfo[])attachmentList.ToArray(typeof(IAddIn_AttachmentInfo));

                    fStream.Close();
                    // Deleting the imported file keeps it from matching a later import's poll.
                    file.Delete();
                }
            }
        }

        public void Display(ref IAddIn_AttachmentInfo attachmentInfo, bool readOnly,
            out bool modified)
        {
            // Viewing imported attachments is not supported; every call throws.
            throw new NotImplementedException(
                "The Display method has not been implemented for " + GetType(), null);
        }

        /// <summary>
        /// Populates the class with all the needed values from the TestClass.
        /// </summary>
        private void LoadValues()
        {
            // A null test leaves every property at its default.
            if (m_T != null)
            {
                // The cast goes through COM QueryInterface, so a test object without that
                // interface throws InvalidCastException.
                IPersistent2 persObj = (IPersistent2)m_T;
                m_TestID = persObj.GetIdAsString();
                m_Recorded = m_T.DateTime;
                if (m_T.RecordedBy != null) m_RecordedBy = m_T.RecordedBy.UserName;
                if (m_T.Location != null) m_Location = m_T.Location.Name;
                m_Comment = m_T.Comment;
                // An empty list leaves the interpretation empty.
                if (m_T.Interpretations.Count > 0)
                    m_Interpretation = m_T.Interpretations[m_T.Interpretations.Count - 1].Text;
                m_Confirmed = m_T.Confirmed();

                TestType type = m_T.TestType;
                if (type == CcBase.TestType.ECG)
                {
                    m_TestType = "RECG";
                    // Makes a typed wrapper over the same COM object to pass to RECGTestClass.
                    var recg = (ECGClass)Marshal.CreateWrapperOfType(m_T, typeof(ECGClass));
                    m_RECG = new RECGTestClass(recg);
                }
                else
                {
                    m_TestType = "UNK";
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Integer division that passes a sentinel through unchanged: Scale(250, 10, -1) gives 25,
        /// while Scale(-1, 10, -1) gives -1. A zero factor with a value other than the sentinel
        /// throws DivideByZeroException.
        /// </summary>
        private int Scale(int val, int factor, int nullval)
        {
            int iVar;
            iVar = nullval;
            if (val != nullval)
            {
                iVar = val / factor;
            }
            return iVar;
        }

        private string SplitJoinDateForm(string sDate)
        {
            // Empty, null, or text containing the minimum-date string gives an empty result; other
            // text is parsed with the current culture, adjusted by GetDayLightTime and returned as
            // yyyyMMdd.
            if (sDate != "" && sDate != null && sDate.IndexOf("1/1/0001") == -1)
            {
                DateTime TempDate = GetDayLightTime(DateTime.Parse(sDate));
                string sDt;
                string yr = TempDate.Year.ToString();
                string mon = TempDate.Month.ToString();
                // Pads to two digits, so month 3 becomes 03; the day is padded the same way below.
                if (mon.Length == 1) mon = "0" + mon;


                string day = TempDate.Day.ToString();
                if (day.Length == 1) day = "0" + day;

                sDt = yr + mon + day;
                return sDt;
            }
            return "";
        }

        /// <summary>
        /// Card perfect dates are rendered differently from windows
        /// this convert regular dates
        /// </summary>
        private DateTime GetDayLightTime(DateTime RawDate)
        {
            // Adds the local UTC offset for RawDate, then corrects by one hour when now and
            // RawDate fall on opposite sides of their ranges. For example, with a -5 hour offset,
            // now inside the range and RawDate outside it, the date moves by -5 + 1 = -4 hours.
            DateTime TempDate;
            DateTime[] SavingsTimeRange = GetDayLightDateRange(DateTime.Now.Year);
            // Each range has a fixed one-hour delta, and IsDaylightSavingTime checks the date
            // against this range's start and end rather than the system's rules.
            DaylightTime CurrentTimeRange = new DaylightTime(SavingsTimeRange[0], SavingsTimeRange[1], new TimeSpan(1, 0, 0));

            // The range for RawDate's own year is used, so a date from another year is compared
            // against that year's Sundays.
            SavingsTimeRange = GetDayLightDateRange(RawDate.Year);
            DaylightTime TimeRange = new DaylightTime(SavingsTimeRange[0], SavingsTimeRange[1], new TimeSpan(1, 0, 0));


            if (TimeZone.IsDaylightSavingTime(DateTime.Now, CurrentTimeRange))//Current time in cycle
            {
                if (TimeZone.IsDaylightSavingTime(RawDate, TimeRange))//raw date is 
                {
                    TempDate = RawDate.Add(TimeZone.CurrentTimeZone.GetUtcOffset(RawDate));
                }
                else
                {
                    //we must add an hour
                    TempDate = RawDate.Add(TimeZone.CurrentTimeZone.GetUtcOffset(RawDate) + new TimeSpan(1, 0, 0));

                }

            }
            else
            {

                if (TimeZone.IsDaylightSavingTime(RawDate, TimeRange))//raw date is in the cycle
                {
                    // RawDate is in range but now is not, so an hour is taken off the offset.
                    TempDate = RawDate.Add(TimeZone.CurrentTimeZone.GetUtcOffset(RawDate) - new TimeSpan(1, 0, 0));
                }
                else
                {
                    TempDate = RawDate.Add(TimeZone.CurrentTimeZone.GetUtcOffset(RawDate));
                }
            }
            return TempDate;

        }

        /// <summary>
        /// Get 2 days, the first is the starting of daylight savings time
        /// the second is the ending of daylight savings time
        /// </summary>
        public DateTime[] GetDayLightDateRange(int iYear)
        {
            // Start is the first Sunday on or after April 1 and end is the last Sunday on or
            // before October 31, both at midnight; an April 1 on a Wednesday moves the start
            // forward four days.
            DateTime StartDstTime = new DateTime(iYear, 4, 1);
            while (StartDstTime.DayOfWeek != DayOfWeek.Sunday)
            {
                StartDstTime = StartDstTime.Add(new TimeSpan(1, 0, 0, 0));
            }

            DateTime EndTime = new DateTime(iYear, 10, 31);
            while (EndTime.DayOfWeek != DayOfWeek.Sunday)
            {
                EndTime = EndTime.Subtract(new TimeSpan(1, 0, 0, 0));
            }

            return new DateTime[] { StartDstTime, EndTime };
        }
        #endregion
    }
}

/*
 * Shows Midmark device reports (ECG, spirometry, Holter) that are stored as patient attachments.
 * It works with two generations of the Midmark SDK, detected once by probing fixed install paths.
 * Display routes Version8 to an ERC ActiveX review and Version10 to the IQconnect EMRSDK, which
 * handles Holter itself and passes spirometry and ECG to their own viewers. The ERC review and the
 * Holter review each start the review and then pump Windows messages until an event handler sets
 * the shared done flag, then copy any new report bytes into the caller's attachment info. The
 * Holter path turns the current attachment and chosen earlier ones into DeviceReport objects for
 * the SDK's report manager, then reads them back and saves them onto matching Attachment rows in
 * batches. Static helpers map gender and race to Midmark codes, format dates and the practice
 * address, build thumbnails and throw on nonzero ActiveX result codes.
 */
using System;
using System.Windows.Forms;
using System.IO;
using AxERCACTIVEXLib;
using AxECGACTIVEXLib;
using AxECGSERIALXLib;
using AxSPIROACTIVEXLib;
using AxHOLTERANALYSTXLib;
using AxHOLTERREVIEWXLib;
using AxSPIROTRENDXLib;
using NMatrix.Schematron;
using cyviRix.Framework.BusinessObject;
using cyviRix.Framework.Exceptions;
using cyviRix.Framework.Types;
using cyviRix.Framework.Util;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UtilityLibrary;
using Neo.Core;
using Neo.Framework;
using Neo.Core.Qualifiers;

using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using Midmark.IQconnect;
using Midmark.IQconnect.Models;
using Vintasoft.Twain;

namespace cyviRix.Prm.AddIns
{
    /// <summary>
    /// Encapsulates common tasks for displaying the Midmark ERC, Spiro and related controls.
    /// </summary>
    public class MidmarkUtil
    {
        /// <summary>
        /// Device identifiers stored in DeviceReport.DeviceId; GetReportTypeFromDeviceId turns them
        /// into the "ECG", "Spiro" or "Holter" report type, and the content-type switches below map
        /// attachment types onto them.
        /// </summary>
        public static readonly Guid ecgId = new Guid("d459851c-049b-4a94-a22a-57c17517b533");
        public static readonly Guid spiroId = new Guid("6b85ad3b-787f-48b3-a1a9-978c9aee1434");
        public static readonly Guid vitalsId = new Guid("983e71b7-5091-4f7f-a43e-27c51b611654");
        public static readonly Guid holterId = new Guid("33dcc67c-37a0-4cc5-8800-43f5734115e9");
        /// <summary>
        /// Plugins folder given to the IQconnect SDK before it is initialized and again before each
        /// Holter review.
        /// </summary>
        public static readonly string PluginsDir = @"C:\Program Files (x86)\Midmark\IQmanager\Plugins";
        /// <summary>
        /// Message-pump flag shared with the event handlers: a display method sets it false before
        /// starting a review, and a review-ending handler sets it true, which ends that method's
        /// DoEvents loop.
        /// </summary>
        bool done;

        /// <summary>
        /// Context from the three-argument constructor; ver10_Display, the spirometry test and
        /// serial compare all read patient.
        /// </summary>
        Patient patient;
        Visit visit;
        bool readOnly;
        /// <summary>
        /// Latest report bytes, taken from the ERC control when its data changes or from a finished
        /// spirometry test; if it is non-null after the review, ver8_Display treats the attachment
        /// as modified.
        /// </summary>
        byte[] report;
        /// <summary>
        /// The attachment's original bytes, kept so a spirometry test started from the review can
        /// begin from them.
        /// </summary>
        byte[] spiroReport;
        /// <summary>
        /// Set by DoSpiro while a spirometry test runs from the review; while it is true, neither
        /// erc_ReviewEnding nor ver8_Display disposes the ERC control. ver8_Display clears it at
        /// the end.
        /// </summary>
        bool bIsReviewMode = false;

        /// <summary>
        /// Which SDK generation DeviceVersion found; None means neither marker file exists.
        /// </summary>
        public enum MidmarkVersion
        {
            Version10,
            Version8,
            None
        }
        /// <summary>
        /// Detects the installed SDK on the first call and caches it in the static version field,
        /// so later calls return the cached value whatever deviceId they pass. The IQconnect marker
        /// file is checked first, so a machine with both installs counts as Version10. On that
        /// branch the SDK folders are set and Initialize is called; a failed Initialize shows a
        /// message box and does not throw, and the cached value stays Version10.
        /// </summary>
        private static MidmarkVersion DeviceVersion(Guid deviceId)
        {
            if (version == null)
            {
                if (File.Exists(@"C:\Program Files (x86)\Midmark\IQconnectFramework\MidmarkIQconnectEMRSDK.dll"))
                {
                    version = MidmarkVersion.Version10;
                    Logging.LogMessage(Logging.MyAppLogger, "Using Midmark Version 10.", null);
                    if (deviceId != ecgId || deviceId != spiroId)
                    {
                        Midmark.IQconnect.EMRSDK.PlugInsFolder = PluginsDir;
                        // Built from the process working directory at call time, not from the
                        // executable's location.
                        Midmark.IQconnect.EMRSDK.ReportManagersFolder = Directory.GetCurrentDirectory() + @"\MidmarkReportManagers";
                        if (!Midmark.IQconnect.EMRSDK.Initialize())
                            System.Windows.Forms.MessageBox.Show("Failed to initialize Midmark EMRSDK!\nPlease check MidmarkIQ.log under the C:\\ProgramData\\Midmark\\IQconnect\\ folder.");
                    }
                }
                else if (File.Exists(@"C:\Program Files (x86)\Aprima\Midmark Installer\AutoDetectX.ocx"))
                {
                    version = MidmarkVersion.Version8;
                    Logging.LogMessage(Logging.MyAppLogger, "Using Midmark Version 8.", null);
                }
                else
                {
                    version = MidmarkVersion.None;
                    Logging.LogMessage(Logging.MyAppLogger, "Midmark SDK is not Installed.", null);
                }
            }

            return version.Value;
        }

        /// <summary>
        /// These three properties share one cache and differ only in the device id passed if they
        /// are the first to trigger detection.
        /// </summary>
        public static MidmarkVersion EcgVersion
        {
            get { return DeviceVersion(ecgId); }
        }

        public static MidmarkVersion SpiroVersion
        {
            get { return DeviceVersion(spiroId); }
        }

        public static MidmarkVersion Version
        {
            get { return DeviceVersion(Guid.Empty); }
        }

        /// <summary>
        /// Null until the first DeviceVersion call; static, so every instance shares one detection
        /// result.
        /// </summary>
        static MidmarkVersion? version = null;

        /// <summary>Earlier spirometry reports kept for a test; a new spirometry import clears them.</summary>
        public static List<DeviceReport> SpiroHistoricalReports { get; set; }

        /// <summary>
        /// Leaves patient, visit and readOnly unset; ver10_Display, spirometry tests and serial
        /// compare read patient, so they need the three-argument constructor.
        /// </summary>
        public MidmarkUtil()
        {
        }

        public MidmarkUtil(Patient patient, Visit visit, bool readOnly)
        {
            this.patient = patient;
            this.visit = visit;
            this.readOnly = readOnly;
            // Reading Version runs install detection here rather than at the first display.
            MidmarkUtil.version = MidmarkUtil.Version;
        }

        /// <summary>
        /// Routes to the viewer for the detected SDK; patientInfo is used only by the Version10
        /// path. With no SDK installed, the user gets a message and modified stays false.
        /// </summary>
        public void Display(Control parent, ref IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified, PatientInfo patientInfo = null)
        {
            if (MidmarkUtil.Version == MidmarkVersion.Version8)
            {
                ver8_Display(parent, ref attachmentInfo, readOnly, out modified);
                return;
            }
            else if (MidmarkUtil.Version == MidmarkVersion.Version10)
            {
                ver10_Display(parent, ref attachmentInfo, readOnly, out modified, patientInfo);
                return;
            }

            modified = false;
            System.Windows.Forms.MessageBox.Show("The Midmark control could not be created.  Please make sure you have installed their software.");
        }

        /// <summary>
        /// Hosts the ERC ActiveX control inside parent and blocks until the review ends, with
        /// control events arriving during the message-pump loop. modified becomes true only if a
        /// report was captured while the control was open.
        /// </summary>
        private void ver8_Display(Control parent, ref IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified)
        {
            modified = false;
            AxERCActiveX erc;

            // Covers failures to create or host the ActiveX control; the method then returns with
            // modified false.
            try
            {
                erc = new AxERCActiveX();
                parent.Controls.Add(erc);
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show(parent, "The Midmark ERC control could not be created.  Please make sure you have installed their software.");
                return;
            }

            // Kept so DoSpiro can seed a spirometry test with the original report.
            spiroReport = attachmentInfo.buffer;

            // A nonzero result throws through MidmarkException, so nothing after this line runs
            // and the exception reaches the caller.
            int result = erc.SetReportDataDirect(attachmentInfo.buffer);
            if (result != 0)
            {
                MidmarkException(result, "SetReportDataDirect");
            }

            // Only the second flag follows the readOnly argument; the other three are always
            // passed as true.
            erc.SetPermissions(Convert.ToSByte(true), Convert.ToSByte(!readOnly), Convert.ToSByte(true), Convert.ToSByte(true));
            erc.EnableSerialCompare();

            // Handlers are attached before StartReview so that events raised during the review
            // reach this instance.
            erc.ReviewEnding += new EventHandler(erc_ReviewEnding);
            erc.ReportDataChanged += new EventHandler(erc_ReportDataChanged);
            erc.DoSpiroPost += new EventHandler(erc_DoSpiroPost);
            erc.ReturnToSpiroTest += new EventHandler(erc_ReturnToSpiroTest);
            erc.RequestSerialCompare += new EventHandler(erc_RequestSerialCompare);
            erc.RequestSpiroTrending += new EventHandler(erc_RequestSpiroTrending);

            // Reset because an earlier review on this instance left done true, which would skip
            // the wait.
            done = false;
            result = erc.StartReview();
            if (result != 0)
            {
                MidmarkException(result, "SetReportDataDirect");
            }

            // Processes window messages until erc_ReviewEnding sets done; the control's events run
            // inside DoEvents on this thread, so the caller stays blocked while the UI keeps
            // responding.
            while (!done)
            {
                System.Windows.Forms.Application.DoEvents();
            }

            // report is filled by erc_ReportDataChanged or by DoSpiro while the loop runs.
            if (report != null)
            {
                modified = true;
                attachmentInfo.buffer = report;
            }

            // Skipped while a spirometry test has set bIsReviewMode, which keeps the control
            // alive; the flag is then cleared for the next display.
            if (!bIsReviewMode)
            {
                parent.Controls.Remove(erc);
                erc.Dispose();
                erc = null;
            }
            parent.Focus();
            bIsReviewMode = false;
        }

        /// <summary>
        /// Spirometry and ECG content, including ".car" files, goes to device-specific viewers, and
        /// those branches always report modified as true. Only Holter content continues to the
        /// EMRSDK review in this method. Any other content type shows a message and leaves modified
        /// false.
        /// </summary>
        private void ver10_Display(Control parent, ref IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified, PatientInfo patientInfo)
        {
            modified = false;
            Guid deviceId = Guid.Empty;
            string extension = string.Empty;
            switch (attachmentInfo.contentType)
            {
                case "midmark_spiro":
                case ".midmark_spiro":
                    deviceId = spiroId;
                    var midmarkSpiro = new AcquisitionDevices.Midmark.MidmarkSpiro.MidmarkSpiroV10();
                    midmarkSpiro.Display(ref attachmentInfo, this.patient, out modified);
                    // Overrides the viewer's modified output; these branches always report true.
                    modified = true;
                    return;
                case "midmark_ecg":
                case ".midmark_ecg":
                    deviceId = ecgId;
                    new MidmarkECG().Display(ref attachmentInfo, this.patient, out modified, extension);
                    modified = true;
                    return;
                case ".car":
                case "car":
                    extension = ".car";
                    deviceId = ecgId;
                    new MidmarkECG().Display(ref attachmentInfo, this.patient, out modified, extension);
                    modified = true;
                    return;
                case "midmark_holter":
                case ".midmark_holter":
                    deviceId = holterId;
                    extension = ".midmark_holter";
                    break;
            }

            // deviceId is still Empty for any content type the switch does not list.
            if (deviceId == Guid.Empty)
            {
                MessageBox.Show("The attachment could not be opened. Check that it has the correct content type.");
                return;
            }

            Midmark.IQconnect.EMRSDK.PlugInsFolder = PluginsDir;
            Midmark.IQconnect.EMRSDK.ReportManagersFolder = Directory.GetCurrentDirectory() + @"\MidmarkReportManagers";

            //Prep for opening MidmarkIQ with existing report and with console pointing to a data file
            Attachment attachment = null;
            // The current report is added first (not archived), followed by any earlier reports
            // (archived).
            List<DeviceReport> deviceReports = new List<DeviceReport>();
            using (ObjectContext objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                attachment = FindAttachmentInfoandAddtoReportList(attachmentInfo, patient.PersonUid, objectContext, deviceReports);
                // Passes true for useFormFind, so the find dialog is offered when the
                // MidmarkMultiSelectCompare parameter is active; otherwise the latest other Holter
                // attachment of this person is added.
                SelectAndSaveHistoricalReports(attachmentInfo, objectContext, patient.PersonUid, extension, deviceReports, true);
            }

            // If the caller gave no patient details, they are built from this instance's patient.
            if (patientInfo == null)
            {
                var person = patient.Person;
                patientInfo = new PatientInfo
                {
                    LastName = person.LastName,
                    FirstName = person.FirstName,
                    MiddleName = person.MiddleName,
                    PatientId = patient.ExternalID,
                    DOB = person.Birthdate,
                    PatientSex = MidmarkUtil.ver10_GetSex(person.Gender)
                };
            }

            var reportManager = Midmark.IQconnect.EMRSDK.GetReportManager(ReportFormat.Native);
            
            // Each report is first saved under the shared "list" id, which DeleteDataFile removes
            // after the review. Its ReportData is then replaced with the SDK's native export for
            // the report's own id and saved again with newReportId, which SaveReport receives by
            // reference.
            var reportId = "list";
            var newReportId = "";
            if (deviceReports.Any())
                foreach (var deviceReport in deviceReports)
                {
                    reportManager.SaveReport(deviceReport, ref reportId);
                    deviceReport.ReportData = EMRSDK.ExportReport(deviceReport.ReportId, ReportFormat.Native.ToString());
                    reportManager.SaveReport(deviceReport, ref newReportId);
                }

            byte[] buffer = null;

            //Do MidmarkIQ Business here
            string discreteData = null;

            // The handlers are local functions declared below. evEndTest shares the ending
            // handler, so either event ends the wait.
            EMRSDK.evReportReady += Midmark_evReportReady;
            EMRSDK.evReviewEnding += Midmark_evReviewEnding;
            EMRSDK.evEndTest += Midmark_evReviewEnding;

            done = false;
            // Opens the SDK review for the current attachment; the ready and ending events arrive
            // through the loop below.
            EMRSDK.ReportReview(patientInfo, attachmentInfo.attachmentUid, null);

            // Processes window messages until an ending event sets done; ready events fill buffer
            // in the meantime.
            while (!done)
            {
                System.Windows.Forms.Application.DoEvents();
            }
            
            // Captures the locals of this call; if several reports become ready, the last one
            // wins.
            void Midmark_evReportReady(DeviceReport devRpt)
            {
                buffer = devRpt.ReportData;
                discreteData = devRpt.DiscreteData;
            }

            void Midmark_evReviewEnding()
            {
                done = true;
            }

            // The attachment changes only if the SDK reported a ready report during the review.
            if (buffer != null)
            {
                attachmentInfo.buffer = buffer;
                modified = true;
            }

            // Rebuilds the list from what the report manager now holds, fetched in NATIVE format,
            // so the changes made during review are what gets saved.
            deviceReports = new List<DeviceReport>();
            reportManager.GetReportList(json: "")
                .Select(r => r.ReportId)
                .ToList()
                .ForEach(r => deviceReports.Add(reportManager.GetReport(r, "NATIVE")));
            
            using (ObjectContext objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                // Reports are matched back to attachments by ReportId, which holds the attachment
                // uid.
                SaveReportstoAttachments(objectContext, deviceReports);
            }

            reportManager.DeleteDataFile("Clear List from Static Class", "list");
            parent.Focus();

            // The SDK events are static, and these handlers capture this call's locals; left
            // attached, they would also run during later reviews.
            EMRSDK.evReportReady -= Midmark_evReportReady;
            EMRSDK.evReviewEnding -= Midmark_evReviewEnding;
            EMRSDK.evEndTest -= Midmark_evReviewEnding;
        }

        // MidmarkCode = value

        // 0 StringValue='Unknown'
        // 1 StringValue='Male'
        // 2 StringValue='Female'

        // ANSICode = value
        // Unknown
        // M
        // F
        public static int GetSex(ListGender gender)
        {
            // Returns 0 for a null gender. For example, ANSICode "F" gives 2, and any code other
            // than "M" or "F" gives 0.
            if (gender == null)
                return 0;

            int code = 0;
            if (gender.ANSICode == "M")
                code = 1;
            else if (gender.ANSICode == "F")
                code = 2;

            return code;
        }

        /// <summary>
        /// Same mapping as GetSex, but returns the Sex value that the IQconnect PatientInfo needs;
        /// null or unmatched codes give NotKnown.
        /// </summary>
        public static Sex ver10_GetSex(ListGender gender)
        {
            if (gender == null)
                return Sex.NotKnown;

            if (gender.ANSICode == "M")
                return Sex.Male;
            else if (gender.ANSICode == "F")
                return Sex.Female;

            return Sex.NotKnown;
        }

        /// <summary>
        /// Looks up the Midmark code in the MIDMARK_RACE_MAP product parameter, an XML value whose
        /// root holds Race elements, each with ANSICode and MidmarkRaceCode children. A null race
        /// returns 0.
        /// </summary>
        public static int GetRace(ListRace race)
        {
            if (race == null)
                return 0;

            ListProductParameter pp = new ListProductParameterFactory(race.Context).FindFirst("ParameterName = {0}", new object[] {"MIDMARK_RACE_MAP"});
            var midmarkCode = 0;
            // ('Not Applicable'; 0)
            if (pp != null && pp.XMLValue != null)
            {
                // The stored value is read as a fragment without a declaration, so one is added
                // before parsing.
                using (var reader = XmlReader.Create(new StringReader(@"<?xml version=""1.0"" encoding=""utf-8"" ?>" + pp.XMLValue)))
                {
                    XElement xml = XElement.Load(reader);
                    // Takes the first Race child of the root whose ANSICode text equals the race's
                    // code.
                    var element = xml.Elements("Race").FirstOrDefault(x => (string)x.Element("ANSICode") == race.ANSICode);
                    // No match, a missing code element, or text that won't parse all show a
                    // message and return 0. For example, MidmarkRaceCode "3" returns 3, but "x3"
                    // fails TryParse, which sets midmarkCode to 0.
                    if (element == null || element.Element("MidmarkRaceCode") == null ||
                        !Int32.TryParse(element.Element("MidmarkRaceCode").Value, out midmarkCode))
                        MessageBox.Show(string.Format("Midmark does not support prediction capability with race: {0} with associated ANSICode: {1}", race.Name, race.ANSICode));
                }
            }

            // Returns 0 with no message when the parameter or its XML value is missing.
            return midmarkCode;
        }

        public static Race GetRace(int midmarkCode)
        {
            // NotApplicable=0
            // Caucasian=3
            // AfricanAmerican=4
            // NativeAmerican=6
            // AsianAmerican=1
            // HispanicAmerican=2
            // PacificIslander=5
            // Other=7

            switch (midmarkCode)
            {
                case 1:
                    return Race.AsianAmerican;
                case 2:
                    return Race.HispanicAmerican;
                case 3:
                    return Race.Caucasian;
                case 4:
                    return Race.AfricanAmerican;
                case 5:
                    return Race.PacificIslander;
                case 6:
                    return Race.NativeAmerican;
                case 7:
                    return Race.Other;
                // Any value outside 1 to 7, including 0 and negatives, maps to NotApplicable.
                default:
                    return Race.NotApplicable;
            }
        }

        /// <summary>
        /// Formats a date column of an entity as a short date string. Database null gives null; the
        /// three known date types use their own short-date format, and any other value falls back
        /// to ToString.
        /// </summary>
        public static string GetDate(IEntityObject eo, string column)
        {
            if (eo.IsDBNullValue(column))
                return null;

            object o = eo.GetProperty(column);

            if (o is DateTime)
                return ((DateTime)o).ToShortDateString();
            else if (o is NeoDate)
                return ((NeoDate)o).ToShortDateString();
            else if (o is PrmDateTime)
                return ((PrmDateTime)o).ToShortDateString();

            return o.ToString();
        }

        /// <summary>
        /// Fills the practice name and a multi-line address from the "LoadPracticeSettings" graph.
        /// It returns false with both outputs null when no settings exist, and true otherwise, even
        /// when the address is null because no main address is set.
        /// </summary>
        public static bool PracticeSettings(out string name, out string address)
        {
            using (ObjectContext ctx = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                PracticeSettings settings = ctx.FetchObjectGraph<PracticeSettings>("LoadPracticeSettings");
                if (settings == null)
                {
                    name = null;
                    address = null;
                    return false;
                }
                name = settings.Name;
                if (settings.MainAddress != null)
                {
                    address = settings.MainAddress.Address1;
                    // The second address line is added on its own line only when it has text.
                    if (!Uty.IsStringEmpty(settings.MainAddress.Address2))
                        address += string.Format("{0}{1}", Environment.NewLine, settings.MainAddress.Address2);
                    // The last line reads "City State, Zip", with a space after the city and a
                    // comma after the state.
                    address += string.Format("{0}{1} {2}, {3}", Environment.NewLine, settings.MainAddress.City, settings.MainAddress.State, settings.MainAddress.Zip);
                }
                else
                {
                    address = null;
                }

                return true;
            }
        }

        /// <summary>
        /// Always throws, so callers never continue after it; the message includes the method name
        /// and the numeric code.
        /// </summary>
        public static void MidmarkException(int result, string method)
        {
            throw new ApplicationException(@"An exception occurred with the Midmark interface using the " + method + " method.  The error code is " + result.ToString());
        }

        /// <summary>
        /// Each value is used directly as a position in the thumbnail image list, so the order must
        /// match the order of the images in the resource stream.
        /// </summary>
        public enum ImageIndex
        {
            ECG,
            ERC,
            SPIRO,
            ECG_DEVICE,
            SPIRO_DEVICE,
            HOLTER
        };
        /// <summary>
        /// Renders one image from the thumbnailImages resource of MidmarkControlHost as JPEG bytes;
        /// contentType is always "jpg".
        /// </summary>
        public static void GenerateThumbnail(ImageIndex index, out byte[] buffer, out string contentType)
        {
            ResourceManager rm = new ResourceManager(typeof(MidmarkControlHost));

            using (ImageList imageList = new ImageList())
            {
                imageList.ImageSize = new Size(96, 96);
                imageList.ImageStream = (ImageListStreamer)(rm.GetObject("thumbnailImages.ImageStream"));

                using (MemoryStream ms = new MemoryStream())
                {
                    contentType = "jpg";
                    int i = (int)index;
                    imageList.Images[i].Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);

                    // Copies the encoded stream into an array of exactly its length.
                    buffer = new byte[ms.Length];
                    ms.Position = 0;
                    int num = ms.Read(buffer, 0, (int)ms.Length);
                }
            }
        }

        /// <summary>
        /// Picks earlier attachments of a person with the given file extension. With useFormFind
        /// and the active MidmarkMultiSelectCompare parameter, the user multi-selects them in a
        /// find dialog; otherwise only the most recent other matching attachment is taken. Returns
        /// false only when the dialog is cancelled.
        /// </summary>
        public static bool SelectAttachments(Guid? AttachmentUid, ObjectContext objectContext, Guid personUid, string fileExtension, out Guid[] attachmentUids, bool useFormFind)
        {
            attachmentUids = null;

            string midmarkMultiSelectCompareParameter = "MidmarkMultiSelectCompare";

            ListProductParameter pp = new ListProductParameterFactory(objectContext).FindFirst("ParameterName = {0} AND Inactive = 0", new object[] { midmarkMultiSelectCompareParameter });
            if (useFormFind && pp != null)
            {
                using (FormFind findForm = new FormFind(objectContext, "ViewFindAttachments"))
                {
                    findForm.ControlContext.Add("PersonUid", personUid, true, false);
                    findForm.ControlContext.Add("FileExtension", fileExtension, true, true);
                    findForm.ControlFind.MultiSelect = true;
                    findForm.ShowDialog();
                    // Cancel returns false with attachmentUids null; closing any other way returns
                    // the selection, which may be empty.
                    if (findForm.DialogResult == DialogResult.Cancel)
                        return false;
                    attachmentUids = new Guid[findForm.ControlFind.SelectedItems.Count];
                    for (int i = 0; i < findForm.ControlFind.SelectedItems.Count; i++)
                    {
                        attachmentUids[i] = findForm.ControlFind.SelectedItems.Item(i).ForeignUid;
                    }
                }
            }
            else
            {
                FetchSpecification attachmentFetch = new FetchSpecification();

                // Sorting by Date descending with a limit of 1 keeps only the newest match.
                attachmentFetch.SortOrderings = new PropertyComparer[] { new PropertyComparer("Date", SortDirection.Descending) };
                attachmentFetch.FetchLimit = 1;
                // Excludes the attachment being displayed; if no other attachment matches, the
                // result is an empty array.
                attachmentFetch.Qualifier = Qualifier.Format("PersonUid = {0} AND FileExtension = {1} AND AttachmentUid != {2}", 
                    new object[] { personUid, fileExtension, AttachmentUid });
                IEntityObjectList<ViewFindAttachments> result = new ViewFindAttachmentsFactory(objectContext).Find(attachmentFetch);
                attachmentUids = result.Select(i => i.AttachmentUid).ToArray();

            }

            return true;
        }
        
        /// <summary>
        /// Adds the displayed report to deviceReportsList as a non-archived DeviceReport and
        /// returns its stored Attachment. Nothing is added, and null is returned, when
        /// attachmentInfo has no buffer.
        /// </summary>
        public static Attachment FindAttachmentInfoandAddtoReportList(IAddIn_AttachmentInfo attachmentInfo, Guid patientUid, ObjectContext objectContext, List<DeviceReport> deviceReportsList)
        {
            Attachment attachment = null;
            if (attachmentInfo.buffer != null)
            {
                FetchSpecification fetch = new FetchSpecification(typeof(RawAttachment));
                DynamicQualifier qualifier = new DynamicQualifier();
                qualifier.AppendCondition("AttachmentUid", attachmentInfo.attachmentUid);
                fetch.Qualifier = qualifier.Qualifer;
                // FindOrCreate means the result may be null; the else branch then builds the
                // report from the in-memory attachment info.
                var rawAttachment = objectContext.GetObject(fetch, GetObjectsRules.FindOrCreate) as RawAttachment;
                var deviceGuid = Guid.Empty;
                if(rawAttachment != null)
                {
                    // The device is taken from the stored attachment's content type, not from the
                    // caller's.
                    deviceGuid = GetDeviceIdFromContentType(rawAttachment.Attachment.AttachmentContentType);
                    DeviceReport deviceReport = fromAttachmenttoDeviceReport(rawAttachment.Attachment, deviceGuid, false);
                    deviceReportsList.Add(deviceReport);
                    attachment = rawAttachment.Attachment;
                }
                else
                {
                    deviceGuid = GetDeviceIdFromContentType(attachmentInfo.contentType);
                    DeviceReport deviceReport = fromAttachmentinfotoDeviceReport(attachmentInfo, deviceGuid, false);
                    deviceReportsList.Add(deviceReport);
                    
                }
            }
            return attachment;
        }
        /// <summary>
        /// Unlisted content types, including ".car", give Guid.Empty, which
        /// GetReportTypeFromDeviceId turns into an empty report type.
        /// </summary>
        private static Guid GetDeviceIdFromContentType(string contentType)
        {
            Guid deviceGuid = Guid.Empty;
            switch (contentType)
            {
                case "midmark_spiro":
                case ".midmark_spiro":
                    deviceGuid = spiroId;
                    break;
                case "midmark_ecg":
                case ".midmark_ecg":
                    deviceGuid = ecgId;
                    break;
                case "midmark_holter":
                case ".midmark_holter":
                    deviceGuid = holterId;
                    break;
            }
            return deviceGuid;
        }
            
        /// <summary>
        /// Adds the chosen earlier attachments to pastDeviceReports as archived reports, leaving
        /// out the attachment in AttachmentInfo.
        /// </summary>
        public static void SelectAndSaveHistoricalReports(IAddIn_AttachmentInfo? AttachmentInfo, ObjectContext objectContext, Guid personUid, string fileExtension, List<DeviceReport> pastDeviceReports, bool useFormFind)
        {
            Guid[] attachmentUids;
            if (!SelectAttachments(AttachmentInfo?.attachmentUid, objectContext, personUid, fileExtension, out attachmentUids, useFormFind))
            {
                MessageBox.Show("No additional reports selected to compare or trend.");
                // After a cancelled selection the empty array means nothing is added.
                attachmentUids = new Guid[0];
            }

            AddAttachmentToList(AttachmentInfo?.attachmentUid, objectContext, pastDeviceReports, attachmentUids);
        }

        /// <summary>
        /// Writes report data back onto the stored attachments whose uid equals each ReportId,
        /// querying and saving in batches. A null or empty list does nothing.
        /// </summary>
        public static void SaveReportstoAttachments(ObjectContext objectContext, List<DeviceReport> deviceReportList)
        {
            if(deviceReportList == null || deviceReportList.Count == 0)
                return;

            var ids = deviceReportList.Select(r => r.ReportId).ToList();
            const int batchSize = 50;
            // For example, 120 reports run three batches covering indexes 0–49, 50–99 and 100–119,
            // each ending in its own SaveChanges.
            for (int i = 0; i < ids.Count; i += batchSize)
            {
                var idBatch = ids.Skip(i).Take(batchSize).ToList();


                FetchSpecification fetch = new FetchSpecification(typeof(Attachment));
                // Each id matches at most one attachment, so the limit equals the batch size.
                fetch.FetchLimit = batchSize;
                var qualifier = new DynamicQualifier();
                qualifier.AppendInCondition("AttachmentUid", idBatch);
                fetch.Qualifier = qualifier.Qualifer;

                IEntityObjectList<Attachment> attachmentList = new AttachmentFactory(objectContext).Find(fetch);
                var localReportList = deviceReportList
                   .Where(dr => idBatch.Contains(dr.ReportId))
                   .ToList();

                // Guid.Parse throws a FormatException for any ReportId in the batch that is not a
                // Guid; reports with no matching attachment simply drop out of the inner join.
                var joined = attachmentList
                   .ToList()
                   .Join(
                      localReportList,
                      attachment => attachment.AttachmentUid,
                      deviceReport => Guid.Parse(deviceReport.ReportId),
                      (attachment, deviceReport) => new { attachment, deviceReport }
                   );

                foreach(var item in joined)
                {
                    // Reports with empty discrete data or empty report bytes leave their
                    // attachment unchanged.
                    if (item.deviceReport != null && !string.IsNullOrEmpty(item.deviceReport.DiscreteData) && item.deviceReport.ReportData != null && item.deviceReport.ReportData.Count() != 0)
                    {
                        fromDeviceReporttoAttachment(item.deviceReport, item.attachment);
                    }
                }
                // Saving once per batch commits every joined report in that batch together.
                objectContext.SaveChanges(true, 30, null, null);
                attachmentList = null;
            }
        }
        
        /// <summary>
        /// Loads the stored attachments for attachmentUids and adds each one, except AttachmentUid,
        /// as an archived DeviceReport.
        /// </summary>
        private static void AddAttachmentToList(Guid? AttachmentUid, ObjectContext objectContext, List<DeviceReport> deviceReports, Guid[] attachmentUids)
        {
            // An empty array returns before any query runs.
            if (attachmentUids.Any())
            {
                var fetchSpec = new FetchSpecification(typeof(RawAttachment));
                var q = new DynamicQualifier();
                q.AppendMultipleOrCondition("AttachmentUid", attachmentUids);
                fetchSpec.Qualifier = q.Qualifer;
                var pastReports = objectContext.GetObjects(fetchSpec, false, GetObjectsRules.FindOrCreate, -1) as IEntityObjectList<RawAttachment>;

                if (pastReports.Any())
                {
                    foreach (var pastReport in pastReports)
                    {
                        Guid currentReportUid = pastReport.AttachmentUid;
                        if (currentReportUid != AttachmentUid)
                        {
                            var deviceGuid = Guid.Empty;
                            // Same mapping as GetDeviceIdFromContentType; unknown types get
                            // Guid.Empty.
                            switch (pastReport.Attachment.AttachmentContentType)
                            {
                                case "midmark_spiro":
                                case ".midmark_spiro":
                                    deviceGuid = spiroId;
                                    break;
                                case "midmark_ecg":
                                case ".midmark_ecg":
                                    deviceGuid = ecgId;
                                    break;
                                case "midmark_holter":
                                case ".midmark_holter":
                                    deviceGuid = holterId;
                                    break;
                            }
                            DeviceReport deviceReport = fromAttachmenttoDeviceReport(pastReport.Attachment, deviceGuid, true);
                            deviceReports.Add(deviceReport);
                        }
                    }
                }
            }
        }
            
        /// <summary>
        /// ReportId is the attachment uid as a string, which is how SaveReportstoAttachments later
        /// finds the row to update.
        /// </summary>
        public static DeviceReport fromAttachmenttoDeviceReport(Attachment attachment, Guid deviceId, bool archived)
        {
            string reportType = GetReportTypeFromDeviceId(deviceId);
            DeviceReport deviceReport = new DeviceReport()
            {
                Archived = archived,
                ReportData = attachment.AttachmentData,
                ReportFormat = ReportFormat.Native,
                DeviceId = deviceId,
                CreateDate = DateTime.SpecifyKind(attachment.FileDate, DateTimeKind.Unspecified),
                ReportId = attachment.AttachmentUid.ToString(),
                ReportType = reportType,
                DiscreteData = attachment.IntermediateData,
            };
            return deviceReport;
        }
        /// <summary>
        /// Archived is left at its default, and CreateDate is taken as given.
        /// </summary>
        public static DeviceReport fromAttachmentinfotoDeviceReport(IAddIn_AttachmentInfo attachmentInfo, Guid deviceId, bool archived)
        {
            string reportType = GetReportTypeFromDeviceId(deviceId);
            DeviceReport deviceReport = new DeviceReport()
            {
                ReportData = attachmentInfo.buffer,
                ReportFormat = ReportFormat.Native,
                DeviceId = deviceId,
                CreateDate = attachmentInfo.Date,
                ReportId = attachmentInfo.attachmentUid.ToString(),
                ReportType = reportType,
                DiscreteData = attachmentInfo.DiscreteData,
            };
            return deviceReport;
        }
        /// <summary>
        /// Unknown ids give an empty string.
        /// </summary>
        private static string GetReportTypeFromDeviceId(Guid deviceId)
        {
            var reportType = string.Empty;
            if (deviceId == ecgId)
                reportType = "ECG";
            if (deviceId == spiroId)
                reportType = "Spiro";
            if (deviceId == holterId)
                reportType = "Holter";
            return reportType;
        }

        /// <summary>
        /// Report bytes are always copied; the discrete data goes into IntermediateData only for
        /// "ECG" reports.
        /// </summary>
        public static void fromDeviceReporttoAttachment(DeviceReport devRpt, Attachment attachment)
        {

            if (devRpt.ReportType == "ECG")
                attachment.IntermediateData = devRpt.DiscreteData;
            
            attachment.AttachmentData = devRpt.ReportData;
        }

        /// <summary>
        /// The ERC control exports its current report to a new temporary file, which is read into
        /// memory and then deleted.
        /// </summary>
        protected byte[] GetReport(AxERCActiveX erc)
        {
            byte[] report;
            string fileName = System.IO.Path.GetTempFileName();
            erc.GetReportDataToFile(fileName);

            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                int length = (int)fs.Length;

                report = new byte[length];
                int result = fs.Read(report, 0, length);
            }

            FileInfo fi = new FileInfo(fileName);
            fi.Delete();

            return report;
        }

        /// <summary>
        /// Runs a spirometry test over the ERC review and loads the result back into the control.
        /// preBD is passed straight to the test's Start.
        /// </summary>
        protected void DoSpiro(AxERCActiveX erc, bool preBD)
        {
            try
            {
                // Read-only reviews may not run tests; the user is told and nothing changes.
                if (readOnly)
                {
                    System.Windows.Forms.MessageBox.Show("You cannot peform tests since it is read only");
                    return;
                }
                using (MidmarkSpiroControl spiro = new MidmarkSpiroControl(erc.Parent))
                {
                    // Set before the test starts, so the review ending during the test doesn't
                    // dispose the ERC control.
                    bIsReviewMode = true;
                    spiro.Report = spiroReport;
                    // If Start returns false, report and the control keep their previous data.
                    if (!spiro.Start(patient, visit, preBD)) return;

                    report = spiro.Report;

                    // Pushes the test result into the open review.
                    int result = erc.SetReportDataDirect(report);
                }
            }
            catch (Exception ex)
            {
                cyviRix.Prm.Client.UI.BaseControls.ExceptionUI.DisplayException(ex);
            }
        }

        /// <summary>
        /// Keeps report current on every data change, so ver8_Display sees the final state when the
        /// loop ends.
        /// </summary>
        private void erc_ReportDataChanged(object sender, EventArgs e)
        {
            AxERCActiveX erc = sender as AxERCActiveX;
            report = GetReport(erc);
        }
        
        /// <summary>
        /// Ends the wait in ver8_Display; the control is disposed here unless a spirometry test has
        /// set review mode.
        /// </summary>
        private void erc_ReviewEnding(object sender, EventArgs e)
        {
           
            done = true;

            if (!bIsReviewMode)
            {
                AxERCActiveX erc = sender as AxERCActiveX;
                erc.Dispose();
                erc = null;
            }
        }

        /// <summary>
        /// Opens the spirometry trend add-in, found by its name "Midmark Spirometer Trend", for
        /// this patient and visit, inside the ERC control's parent. Errors are shown to the user.
        /// </summary>
        private void erc_RequestSpiroTrending(object sender, EventArgs e)
        {
            try
            {
                using (Neo.Core.ObjectContext objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                {
                    using (MidmarkSpiroTrend trend = new MidmarkSpiroTrend())
                    {
                        AxERCActiveX erc = sender as AxERCActiveX;
                        Control parent = erc.Parent;

                        ListAddInFactory factory = new ListAddInFactory(objectContext);
                        ListAddIn addIn = factory.FindFirst("Name = {0}", "Midmark Spirometer Trend");
                        trend.Init(addIn, parent);
                        trend.Patient = patient;
                        trend.Visit = visit;
                        trend.Show(Guid.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionUI.DisplayException(ex);
            }
        }

        /// <summary>
        /// Shows a serial comparison of ECG attachments the user selects, in a temporary control
        /// added to the ERC control's parent.
        /// </summary>
        private void erc_RequestSerialCompare(object sender, EventArgs e)
        {
            AxEcgSerialX serial = null;
            try
            {
                AxERCActiveX erc = sender as AxERCActiveX;
                Control parent = erc.Parent;

                // Without a patient there is no context or person to query.
                if (patient == null)
                    throw new DeveloperException("The patient was not set");

                Guid[] attachmentUids;
                // Passing Guid.Empty excludes no real attachment. Cancelling returns before the
                // review is ended.
                if (!SelectAttachments(Guid.Empty, patient.Context, patient.PersonUid,  ".midmark_ecg", out attachmentUids, true))
                    return;
                // Ends the ERC review before the serial view is shown.
                erc.EndReview();

                using (serial = new AxECGSERIALXLib.AxEcgSerialX())
                {
                    parent.Controls.Add(serial);

                    // Clears any reports already loaded in the serial control before adding the
                    // selected ones.
                    serial.ClearReports();

                    var fetchSpec = new FetchSpecification(typeof(RawAttachment));
                    var q = new DynamicQualifier();
                    
                    q.AppendMultipleOrCondition("AttachmentUid", attachmentUids);
                    fetchSpec.Qualifier = q.Qualifer;
                    var rawAttachments = patient.Context.GetObjects(fetchSpec, false, GetObjectsRules.FindOrCreate, -1) as IEntityObjectList<RawAttachment>;

                    foreach(var rawAttachment in rawAttachments)
                    {
                        // A nonzero result throws through MidmarkException, and the catch below
                        // removes the control.
                        int result = serial.AddEcgReportFromMemory(rawAttachment.AttachmentContent);
                        if (result != 0)
                        {
                            MidmarkException(result, "AddEcgReportFromMemory");
                        }
                    }
                    int result0 = serial.DisplayEcgSerialReport();

                    parent.Controls.Remove(serial);
                }
            }
            catch (Exception ex)
            {
                // serial is assigned before it is added to the parent, so an early failure may
                // find it without a parent; the null-conditional handles that.
                if (serial != null)
                {
                    serial.Parent?.Controls.Remove(serial);
                }
                ExceptionUI.DisplayException(ex);
            }
        }

        /// <summary>
        /// Re-runs the test with preBD true.
        /// </summary>
        private void erc_ReturnToSpiroTest(object sender, EventArgs e)
        {
            AxERCActiveX erc = sender as AxERCActiveX;
            DoSpiro(erc, true);
        }

        /// <summary>
        /// Runs the test with preBD false.
        /// </summary>
        private void erc_DoSpiroPost(object sender, EventArgs e)
        {
            AxERCActiveX erc = sender as AxERCActiveX;
            DoSpiro(erc, false);
        }
    }
}

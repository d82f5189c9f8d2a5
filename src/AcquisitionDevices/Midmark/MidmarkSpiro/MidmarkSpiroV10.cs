/*
 * Hosts the Midmark spirometry add-in. It gathers patient identity, vitals and smoking history,
 * checks a license and the required data, and runs a new test or a review in a separate AppDomain
 * through a SpiroHelper. Import and the patient-based Display follow the same path: create the
 * domain, load the patient's earlier spirometry reports, start the helper, and pump Windows
 * messages until the helper reports done. They then save the helper's new reports as attachments
 * before cleaning up and unloading the domain. Init must run first, because later calls use the
 * parent control and add-in it stores. The Patient, Visit and Appointment setters share the
 * patient field, so a non-null Visit or Appointment replaces whatever patient was set before.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Linq;
using cyviRix.Framework.Xml;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.In;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Deprecated;
using MasterpiecesUtility;
using Midmark.IQconnect.Models;
using Neo.Core;

namespace cyviRix.Prm.AddIns.AcquisitionDevices.Midmark.MidmarkSpiro
{
    public class MidmarkSpiroV10 : cyviRix.Prm.Client.Interfaces.IAddInAttachment
    {
        #region Private things
        /// <summary>
        /// Host control from Init; Dispose detaches the spiro control from it, and the license
        /// check and the readOnly Display pass it on.
        /// </summary>
        protected Control                                                               parent = null;
        /// <summary>
        /// Nothing shown here creates it; Dispose removes and disposes it only when it is set.
        /// </summary>
        private AxECGACTIVEXLib.AxECGActiveX                                            spiro = null;
        /// <summary>
        /// Shared by the Patient, Visit and Appointment setters; every import and review reads it.
        /// </summary>
        private Patient                                                                 patient = null;
        /// <summary>
        /// Optional, but when it is null, weight and height stay 0, so an import stops as missing
        /// data, and the smoking lookup uses today's date.
        /// </summary>
        private Visit                                                                   visit = null;
        private ArrayList                                                               attachmentInfos = null;
        /// <summary>
        /// Supplies the add-in name passed to the license check.
        /// </summary>
        private ListAddIn                                                               addIn = null;
        #endregion

        #region public MidmarkSpiroV10()
        /// <summary>
        /// ctor
        /// </summary>
        public MidmarkSpiroV10()
        {
        }
        #endregion

        #region IAddIn members

        #region public void Dispose()
        /// <summary>
        /// IDispose Implementation
        /// </summary>
        public void Dispose()
        {
            // Requires Init to have set parent, since the control is detached from it before being
            // disposed; clearing the field makes a repeated Dispose do nothing.
            if (spiro != null)
            {
                parent.Controls.Remove(spiro);
                spiro.Dispose();
                spiro = null;
            }
        }
        #endregion

        #region public void Init(ListAddIn addIn, IWin32Window parent)
        /// <summary>
        /// Init
        /// </summary>
        /// <param name="addIn"></param>
        /// <param name="parent"></param>
        public void Init(ListAddIn addIn, IWin32Window parent)
        {
            // The cast throws if the window is not a WinForms Control, because the field is typed
            // Control.
            this.parent = (Control)parent;
            this.addIn = addIn;
            PrmForm fparent = parent as PrmForm;
            if (fparent == null && parent is PrmUserControl)
                fparent = ((PrmUserControl)parent).ParentForm;
        }
        #endregion

        #region public Patient Patient { get; set; }
        public Patient Patient
        {
            get { return this.patient; }
            set { this.patient = value; }
        }
        #endregion

        #region public Appointment Appointment { get; set; }
        public Appointment Appointment
        {
            // Always null here: no appointment is kept, only the patient taken from it, and a null
            // appointment leaves the current patient unchanged.
            get { return null; }
            set
            {
                if (value != null)
                    patient = value.Patient;
            }

        }

        #endregion

        #region public Visit Visit { get; set; }
        public Visit Visit
        {
            get { return this.visit; }
            set
            {
                // The visit is stored even when null, but only a non-null visit replaces the
                // patient.
                this.visit = value;
                if (value != null)
                    this.patient = value.Patient;
            }
        }
        #endregion

        #endregion

        #region IAddInAttachment Members

        #region public bool Import(out cyviRix.Prm.Client.Interfaces.IAddIn_AttachmentInfo[] attachmentInfos,ref Guid attachmentTypeUid,out bool includeInSummary,out Dictionary<string, object> structuredData)
        public bool Import(out cyviRix.Prm.Client.Interfaces.IAddIn_AttachmentInfo[] attachmentInfos,
                           ref Guid attachmentTypeUid,
                           out bool includeInSummary,
                           out Dictionary<string, object> structuredData)
        {
            MidmarkUtil.MidmarkVersion midmarkVersion = MidmarkUtil.SpiroVersion;


            // Any false result from ver10_Import reaches this message, including a failed license
            // check or missing patient data; the out values are reset so callers see no
            // attachment.
            if (ver10_Import(out attachmentInfos, ref attachmentTypeUid, out includeInSummary, out structuredData) == true)
            {
                return true;
            }
            else
            {
                MessageBox.Show("The Midmark Spiro control could not be created.  Please make sure you have installed their software.");
                attachmentInfos = null;
                attachmentTypeUid=Guid.Empty;
                includeInSummary = false;
                structuredData = null; 
                return false;
            }
        }
        #endregion
        #region spirometry Import method for ver10, i.e. midmark ver 7.2.8.3 and above
        /// <summary>
        /// Runs a new spirometry test. It returns false before launching anything when the license
        /// check fails or when birthdate, gender, race, weight or height is missing. Otherwise it
        /// blocks until the helper finishes and returns true, with the helper's attachments copied
        /// into the out array.
        /// </summary>
        private bool ver10_Import(out cyviRix.Prm.Client.Interfaces.IAddIn_AttachmentInfo[] attachmentInfos, ref Guid attachmentTypeUid,
                                  out bool includeInSummary, out Dictionary<string, object> structuredData)
        {
            PatientInfo patientInfo = null;
            MidmarkUtil.SpiroHistoricalReports = null;
            attachmentInfos = null;
            attachmentTypeUid=Guid.Empty;
            includeInSummary = false;
            structuredData = null;

            //This code checks for a valid licence before the spirometry control is checked
            if (PrmApplication.ApplicationContext.CurrentUser.ValidateLicense("MIDMARKECG", parent, addIn.Name, "your reseller", false) == false) return false;

            this.attachmentInfos = new ArrayList();
            patientInfo = GetPatientInfo(patient, visit);
            List<string> missData = new List<string>();

            //Check to ensure the patient and vitals data exists
            Person p = patient.Person;
            // Weight, height and race are read the same way as in GetPatientInfo, so the checks
            // below test the values that will be sent to the device.
            double Weight = 0;
            double Height = 0;
            if (visit != null && visit.Vital != null)
            {
                visit.Vital.Weight(out Weight);
                visit.Vital.Height(ref Height);
            }
            // A race without a Midmark code and no race at all both give 0, and both are reported
            // as missing.
            int Race = p.PrimaryRace != null ? p.PrimaryRace.MidmarkCode : 0;
            if (string.IsNullOrEmpty(p.Birthdate.ToString())) missData.Add("birthdate");
            // GetSex returning 0 marks gender as missing.
            if (MidmarkUtil.GetSex(p.Gender) == 0) missData.Add("gender");
            if (Race == 0) missData.Add("race");
            if (Weight == 0) missData.Add("weight");
            if (Height == 0) missData.Add("height");
            if (missData.Count > 0)
            {
                // With weight and height missing, the message lists "weight, height" followed by
                // "are"; with a single item it uses "is".
                MessageBox.Show($"Required patient data: {string.Join(", ", missData)} {(missData.Count == 1 ? "is" : "are")} missing. Please ensure patient data is saved before running Midmark Spirometry.", "Data Missing", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                attachmentInfos = null;
                return false;
            }

            ReportInfo reportInfo = new ReportInfo()
            {
                Technician = PrmApplication.ApplicationContext.CurrentUser.Name,
            };
            List<DeviceReport> deviceReports = new List<DeviceReport>();

            //Add any historical reports to launched control
            using (Neo.Core.ObjectContext ctx = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                string filter = ".midmark_spiro";
                // The out array was set to null above, so the null-conditional index passes null
                // as the current attachment.
                MidmarkUtil.SelectAndSaveHistoricalReports(attachmentInfos?[0], ctx, patient.PersonUid, filter, deviceReports, false);
            }

            //Set up domain and helper to interact with main thread
            SpiroHelper helper = DomainAndHelperCreate(out AppDomain appDomain);


            //Launch import process in new domain
            helper.RunTestInNewProcess(patientInfo, deviceReports, reportInfo);

            // Busy-waits on the helper's done flag while DoEvents keeps this UI thread processing
            // messages; the loop ends only when the helper sets done.
            while (!helper.done)
            {
                Application.DoEvents();
            }

            // Saves and clears the helper's new reports, then reads its attachments, all before
            // CleanUp and before unloading the domain the helper was created in.
            SaveAllReports(helper);
            //Put together data to return to SPR
            attachmentInfos = (cyviRix.Prm.Client.Interfaces.IAddIn_AttachmentInfo[])helper.attachmentInfos.ToArray(typeof(cyviRix.Prm.Client.Interfaces.IAddIn_AttachmentInfo));
            helper.CleanUp();
            AppDomain.Unload(appDomain);
            return true;
        }
        /// <summary>
        /// Creates an isolated AppDomain that shares this domain's base directory and configuration
        /// file, so the same assemblies and settings resolve there. It then instantiates
        /// SpiroHelper inside that domain from the executing assembly. The caller owns the returned
        /// domain and must unload it.
        /// </summary>
        private static SpiroHelper DomainAndHelperCreate(out AppDomain appDomain)
        {
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            setup.DisallowBindingRedirects = false;
            setup.DisallowCodeDownload = true;
            setup.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;

            appDomain = AppDomain.CreateDomain("spiro domain", null, setup);
            SpiroHelper helper = (SpiroHelper)appDomain.CreateInstanceAndUnwrap(
                Assembly.GetExecutingAssembly().FullName,
                typeof(SpiroHelper).FullName);
            return helper;
        }
        #endregion

        #region public void Display(ref cyviRix.Prm.Client.Interfaces.IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified)
        public void Display(ref cyviRix.Prm.Client.Interfaces.IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified)
        {
            // A readOnly review goes through MidmarkUtil on the host control rather than through a
            // separate domain.
            MidmarkUtil util = new MidmarkUtil(this.patient, this.visit, readOnly);
            util.Display(parent, ref attachmentInfo, readOnly, out modified);
        }
        #endregion

        #region public void Display(ref cyviRix.Prm.Client.Interfaces.IAddIn_AttachmentInfo attachmentInfo, cyviRix.Prm.BusinessObject.Patient patient, out bool modified)
        /// <summary>
        /// Opens an existing spirometry attachment for the given patient in a new domain, together
        /// with the patient's other reports. Afterwards it replaces attachmentInfo with the
        /// helper's first attachment when the helper returned any.
        /// </summary>
        public void Display(ref cyviRix.Prm.Client.Interfaces.IAddIn_AttachmentInfo attachmentInfo, cyviRix.Prm.BusinessObject.Patient patient, out bool modified)
        {
            PatientInfo patientInfo = null;
            SpiroHelper helper = DomainAndHelperCreate(out AppDomain appDomain);
            Guid spiroTypeId = MidmarkUtil.spiroId;
            var attachment = default(Attachment);

            List<DeviceReport> details = new List<DeviceReport>();
            //Add any historical reports to launched control
            using (Neo.Core.ObjectContext ctx = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                string filter = ".midmark_spiro";
                // Both calls fill the same details list; unlike Import, the opened attachment
                // itself is passed and the last flag is true.
                attachment = MidmarkUtil.FindAttachmentInfoandAddtoReportList(attachmentInfo, patient.PersonUid, ctx, details);
                MidmarkUtil.SelectAndSaveHistoricalReports(attachmentInfo, ctx, patient.PersonUid, filter, details, true);
            }
            //Create patient data if it is missing
            if (patientInfo == null)
            {
                Person p = patient.Person;
                patientInfo = new PatientInfo()
                {
                    LastName = p.LastName,
                    FirstName = p.FirstName,
                    MiddleName = p.MiddleName,
                    PatientId = patient.ExternalID,
                    DOB = p.Birthdate,
                    PatientSex = MidmarkUtil.ver10_GetSex(p.Gender),
                };
            }


            //All reports for the patient are now present for launch, the user can now connect device and spirometry
            
            
            //Launch import process in new domain
            helper.runDisplayInNewProcess(ref attachmentInfo, details, patientInfo);
            while (!helper.done)
            {
                Application.DoEvents();
            }

            // Reported as modified whenever the helper finishes, whether or not the user changed
            // anything.
            modified = true;
            if (helper.attachmentInfos.Count > 0)
            {
                // Only the first attachment is taken; when none is returned, the caller keeps the
                // one it passed in.
                attachmentInfo = (cyviRix.Prm.Client.Interfaces.IAddIn_AttachmentInfo)helper.attachmentInfos?[0];
            }
            // Reports are saved before CleanUp and the domain unload, in the same order as Import.
            SaveAllReports(helper);
            helper.CleanUp();
            AppDomain.Unload(appDomain);
            details?.Clear();
            details = null;
        }
        #endregion

        #region public static PatientInfo GetPatientInfo(Patient patient, Visit visit)
        /// <summary>
        /// Writes the helper's deviceReportList to the attachments table in a fresh object context,
        /// then clears it so a second call for the same helper does not save the reports again; a
        /// null list is skipped.
        /// </summary>
        private static void SaveAllReports(SpiroHelper helper)
        {
            //Save the new reports added by user to attachments table
            using (Neo.Core.ObjectContext ctx = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                if (helper.deviceReportList != null)
                {
                    MidmarkUtil.SaveReportstoAttachments(ctx, helper.deviceReportList);
                    helper.deviceReportList.Clear();
                }
            }
        }

        /// <summary>
        /// Builds the device's patient record from the person, the visit's vitals and the smoking
        /// history, converting the answers into start and quit calendar years. Vitals are 0 when
        /// there is no visit or no vital record.
        /// </summary>
        public static PatientInfo GetPatientInfo(Patient patient, Visit visit)
        {
            Person p = patient.Person;
            double Weight = 0;
            double Height = 0;
            if (visit != null && visit.Vital != null)
            {
                visit.Vital.Weight(out Weight);
                visit.Vital.Height(ref Height);
            }

            int Race = p.PrimaryRace != null ? p.PrimaryRace.MidmarkCode : 0;
            PatientInfo patientInfo = new PatientInfo()
            {
                LastName = p.LastName,
                FirstName = p.FirstName,
                MiddleName = p.MiddleName,
                PatientId = patient.ExternalID,
                DOB = p.Birthdate,
                PatientSex = MidmarkUtil.ver10_GetSex(p.Gender),
                WeightInKg = (float)Weight,
                HeightInCm = (float)Height,
                PatientRaceCode = MidmarkUtil.GetRace(Race),
            };

            //Get the smoking status
            int smoker = 0;
            int noofcigrates = 0;
            int smokingSince = 0;
            int quitSmoking = 0;
            int quitSince = 0;
            GetPatientSmokingStatus(patient, visit, out smoker, out noofcigrates, out smokingSince, out quitSmoking, out quitSince);
            // A cigarette count or a start answer marks the patient as a smoker even when the
            // status answer said otherwise.
            if (noofcigrates > 0 || smokingSince > 0)
                smoker = 1;
            patientInfo.SmokingQuantity = noofcigrates;
            int curYear = DateTime.Now.Year;
            // The start answer is the age at which smoking started, or else the calendar year.
            int startYear = smokingSince >= patientInfo.DOB.Year ? smokingSince : patientInfo.DOB.Year + smokingSince;
            // Non-smokers send 0 as the start year and leave the quit year unset.
            if (smoker == 0)
                patientInfo.SmokingStartYear = 0;
            else
            {
                // quitSince counts years back from now, so quitting 3 years ago gives the current
                // year minus 3 as the quit year; without a start answer, the start year falls back
                // to that same year.
                if (quitSmoking == 1)
                {
                    patientInfo.SmokingStartYear = smokingSince > 0 ? startYear : curYear - quitSince;
                    patientInfo.SmokingQuitYear = curYear - quitSince;
                }
                else
                {
                    // A current smoker without a start answer gets the current year as the start
                    // year.
                    patientInfo.SmokingStartYear = smokingSince > 0 ? startYear : curYear;
                    patientInfo.SmokingQuitYear = 0;
                }
            }
            return patientInfo;
        }

        /// <summary>
        /// Reads smoking status, cigarettes per day, start age or year, and years since quitting
        /// from the patient's smoking history group. It prefers history records active during the
        /// visit day, or today when there is no visit, and otherwise queries the patient history
        /// view. Each output stays 0 when no answer is found, apart from the quit rule at the end.
        /// </summary>
        private static void GetPatientSmokingStatus(Patient patient, Visit visit,
            out int smoker, out int noofcigrates, out int smokingSince, out int quitSmoking, out int quitSince
           )
        {

            Guid smkGroup = new Guid("00000000-0000-0000-0000-000000000106"); // Smoking group uid
            Guid smkQs = new Guid("00000000-0000-0000-0000-000000000008"); // response to what is your smoking status
            Guid ciggratesQs = new Guid("00000000-0000-0000-0000-000000000010");// no of cigrates question
            Guid SinceYearQs = new Guid("00000000-0000-0000-0000-000000000009");// age or year smoking started question
            Guid QuitQs = new Guid("9D58EE9C-2471-4522-A7C4-9B9EBFAACE86");// When did you quit question

            smoker = 0;
            noofcigrates = 0;
            smokingSince = 0;
            quitSmoking = 0;
            quitSince = 0;

            // The window runs from the visit date, or now, to one day later.
            DateTime endDate = DateTime.Now.AddDays(1);
            DateTime startDate = DateTime.Now;
            if (visit != null)
            {
                endDate = visit.VisitDate.AddDays(1);
                startDate = visit.VisitDate;
            }

            //Check if this visit has any smoking history meddata exists
            //If this visit has smoking history meddata then get the data from such elements else from view_patient_history
            PatientHistoryRelation rel = patient.PatientHistoryPatient;
            // Selects smoking-group histories active by the end of the window and not inactivated
            // before its start; a null inactive date counts as still active.
            Neo.Core.IEntityObjectList<PatientHistory> histories = rel.Find("HistoryGroupUid = {0} and ActiveDate <= {1} and (InactiveDate = {2} or InactiveDate > {3})",
                smkGroup, endDate, null, startDate);

            if (histories != null && histories.Count > 0)
            {
                // When several histories match, each one that answers a question overwrites the
                // value taken from earlier ones.
                foreach (PatientHistory history in histories)
                {
                    foreach (PatientHistoryDetail detail in history.PatientHistoryDetailPatientHistory.Find("QuestionUid = {0}", smkQs))
                    {
                        if (!string.IsNullOrEmpty(detail.AnswerName))
                        {
                            CheckSmkAnswer(detail.AnswerName, out smoker, out quitSmoking);
                            break;
                        }
                    }
                    foreach (PatientHistoryDetail detail in history.PatientHistoryDetailPatientHistory.Find("QuestionUid = {0}", ciggratesQs))
                    {
                        if (!string.IsNullOrEmpty(detail.AnswerName))
                        {
                            CheckCigrateAnswer(detail.AnswerName, out noofcigrates);
                            break;
                        }
                    }
                    foreach (PatientHistoryDetail detail in history.PatientHistoryDetailPatientHistory.Find("QuestionUid = {0}", SinceYearQs))
                    {
                        // Only the first matching detail counts; an unparsable answer sets 0,
                        // while an empty one leaves the value from any earlier history.
                        if (string.IsNullOrEmpty(detail.AnswerName)) break;
                        int year;
                        int.TryParse(detail.AnswerName.Trim(), out year);
                        smokingSince = year;
                        break;
                    }
                    foreach (PatientHistoryDetail detail in history.PatientHistoryDetailPatientHistory.Find("QuestionUid = {0}", QuitQs))
                    {
                        if (!string.IsNullOrEmpty(detail.AnswerName))
                        {
                            CheckQuitSinceAnswer(detail.AnswerName, out quitSince);
                            break;
                        }
                    }
                }
            }
            else
            {
                // Same window and group as above, passed as an XML filter, with endDate in
                // ActiveDate and startDate in InactiveDate.
                string filter =
               @"<filters SearchBy=""HistoryGroup"">
	<filter name=""PatientUid"" value=""{0}"" />
	<filter name=""HistoryGroupUid"" value=""{1}"" />
	<filter name=""QuestionUid"" value=""{2}"" />
	<filter name=""ActiveDate"" value=""{3}"" />
	<filter name=""InactiveDate"" value=""{4}"" />
</filters>";
                filter = string.Format(filter,
             patient.PersonUid,
               smkGroup,
               smkQs,
               endDate,
               startDate
           );

                XElement xmlFilters = XElement.Parse(filter);
                // The QuestionUid element is kept so each query below can swap its value in place
                // and reuse the rest of the filter.
                XElement questionFilter = xmlFilters.Elements().FirstOrDefault(s => XUtil.GetAttributeValue(s, "name", string.Empty) == "QuestionUid");

                //Get the smoking response
                foreach (ViewPatientHistory history in (IEntityObjectList<ViewPatientHistory>)patient.Context.GetObjects("LoadViewPatientHistory", "@filter", xmlFilters.ToString()))
                {
                    // Empty answers are skipped, and the first non-empty one decides.
                    if (string.IsNullOrEmpty(history.AnswerName)) continue;
                    CheckSmkAnswer(history.AnswerName, out smoker, out quitSmoking);
                    break;
                }

                //Get the number of cigarettes per day
                XUtil.SetAttributeValue(questionFilter, "value", ciggratesQs.ToString());
                foreach (ViewPatientHistory history in (IEntityObjectList<ViewPatientHistory>)patient.Context.GetObjects("LoadViewPatientHistory", "@filter", xmlFilters.ToString()))
                {
                    if (string.IsNullOrEmpty(history.AnswerName)) continue;
                    CheckCigrateAnswer(history.AnswerName, out noofcigrates);
                    break;
                }

                //Get the smoking start age or year
                XUtil.SetAttributeValue(questionFilter, "value", SinceYearQs.ToString());
                foreach (ViewPatientHistory history in (IEntityObjectList<ViewPatientHistory>)patient.Context.GetObjects("LoadViewPatientHistory", "@filter", xmlFilters.ToString()))
                {
                    // Here an empty first row stops the search instead of trying later rows.
                    if (string.IsNullOrEmpty(history.AnswerName)) break;
                    int year;
                    int.TryParse(history.AnswerName.Trim(), out year);
                    smokingSince = year;
                    break;
                }

                //Get the quit since response
                XUtil.SetAttributeValue(questionFilter, "value", QuitQs.ToString());
                foreach (ViewPatientHistory history in (IEntityObjectList<ViewPatientHistory>)patient.Context.GetObjects("LoadViewPatientHistory", "@filter", xmlFilters.ToString()))
                {
                    // An empty or unreadable date falls to the CheckQuitSinceAnswer default of 1
                    // year.
                    CheckQuitSinceAnswer(history.AnswerName, out quitSince);
                    break;
                }
            };
            // A former smoker with no quit answer is treated as having quit 1 year ago, so the
            // quit year falls one year before the current year.
            if (smoker == 1 && quitSmoking == 1 && quitSince == 0)
                quitSince = 1;
        }
        /// <summary>
        /// Matching is case-insensitive through ToLower. Any status text not listed is treated like
        /// a former smoker (smoker 1, quit 1), and "unknown if ever smoked" counts as a non-smoker.
        /// </summary>
        private static void CheckSmkAnswer(string answer, out int smoker, out int quitSmoking)
        {
            switch (answer.ToLower())
            {
                case "currently smokes tobacco":
                case "current every day smoker":
                case "current some days smoker":
                case "heavy tobacco smoker":
                case "light tobacco smoker":
                case "currently uses smokeless tobacco":
                case "smoker, current status unknown":
                    smoker = 1;
                    quitSmoking = 0;
                    break;
                case "nonsmoker":
                case "never smoker":
                case "has never smoked or chewed tobacco":
                case "unknown if ever smoked":
                    smoker = 0;
                    quitSmoking = 0;
                    break;
                case "quit over 10 years ago":
                case "former smoker":
                case "quit less than 5 years ago":
                case "quit less than 10 years ago":
                    smoker = 1;
                    quitSmoking = 1;
                    break;
                default:
                    smoker = 1;
                    quitSmoking = 1;
                    break;
            }
        }
        private static void CheckCigrateAnswer(string answer, out int noofcigrates)
        {
            // Matches on leading digits only: "20 or more" gives 20, "5" gives 0, and "100" starts
            // with "10" and so gives 10.
            if (answer.Trim().StartsWith("10")) noofcigrates = 10;
            else if (answer.Trim().StartsWith("20")) noofcigrates = 20;
            else if (answer.Trim().StartsWith("30")) noofcigrates = 30;
            else if (answer.Trim().StartsWith("40")) noofcigrates = 40;
            else noofcigrates = 0;
        }
        /// <summary>
        /// Converts a quit date into whole years before now by dividing the days by 365 and
        /// rounding. For example, 500 days gives 1.37, which rounds to 1, and 100 days rounds to 0
        /// and is raised to 1. Text that is not a date also gives 1.
        /// </summary>
        private static void CheckQuitSinceAnswer(string answer, out int quitSince)
        {

            DateTime dateQuitSince;
            if (DateTime.TryParse(answer, out dateQuitSince))
            {
                DateTime now = DateTime.Now;
                int days = (now - dateQuitSince).Days;
                int years = (int)Math.Round((double)days / 365);
                quitSince = years;
                if (quitSince == 0) quitSince = 1;
            }
            else
                quitSince = 1;
        }
        #endregion
        #endregion
    }
}

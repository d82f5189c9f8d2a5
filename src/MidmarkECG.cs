/*
 * Add-in that captures ECG recordings from a device and stores them as patient attachments, and
 * reopens stored ones. The host sets Patient, Visit or Appointment and calls Init with a parent
 * control before Import or Display. Import picks a path by the configured ECG version. The version
 * 8 path drives an ActiveX control on the parent and collects reports through its events. The
 * version 10 path runs an ECGHelper inside a separate AppDomain and saves the reports that helper
 * gathers. Both paths block the caller, pumping Windows messages until a done flag is raised.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.Data;
using Prm.Client.UtilityLibrary;
using Neo.Core;
using System.Collections.Generic;
using Midmark.IQconnect.Models;

using System.Linq;
using System.Reflection;
using System.Security.Policy;

namespace cyviRix.Prm.AddIns
{
    public class MidmarkECG : IAddInAttachment, IAddInVisit, IAddInAppointment, IAddInPatient
    {
        /// <summary>
        /// Hosts the version 8 ActiveX control and owns the message boxes. It is set by Init, which
        /// must run before Import or Display.
        /// </summary>
        protected Control parent;
        /// <summary>
        /// Created only by the version 8 import. Dispose removes and releases it if present.
        /// </summary>
        private AxECGACTIVEXLib.AxECGActiveX ecg;
        private Patient patient;
        private Visit visit;
        /// <summary>
        /// Filled by the report event handlers during a version 8 capture. It is distinct from the
        /// out parameter of the same name in the import methods.
        /// </summary>
        private ArrayList attachmentInfos;
        /// <summary>
        /// Raised by the ECGEnding handler and polled by the version 8 wait loop.
        /// </summary>
        private bool done;
        private ListAddIn addIn;

        public MidmarkECG() { }

        #region IAddIn Members

        public void Dispose()
        {
            if (ecg != null)
            {
                // The control is removed from the parent's collection before disposal. Nulling the
                // field makes a repeat Dispose call a no-op.
                parent.Controls.Remove(ecg);
                ecg.Dispose();
                ecg = null;
            }
        }

        public void Init(ListAddIn addIn, IWin32Window parent)
        {
            // The cast throws InvalidCastException if the window passed in is not a Control.
            this.parent = (Control)parent;
            this.addIn = addIn;

            Client.UI.BaseControls.PrmForm appParent = parent as Client.UI.BaseControls.PrmForm;
            if (appParent == null)
            {
                if (parent is Client.UI.BaseControls.PrmUserControl)
                {
                    appParent = (parent as Client.UI.BaseControls.PrmUserControl).ParentForm;
                }
            }
            
        }
        #endregion
        #region IAddInPatient Members

        public Patient Patient
        {
            get { return patient; }
            set { patient = value; }
        }

        #endregion
        #region IAddInAppointment Members

        /// <summary>
        /// Always reads back null. Setting a non-null appointment only adopts its patient.
        /// </summary>
        public Appointment Appointment { get { return null; } set { if (value != null) patient = value.Patient; } }

        #endregion
        #region IAddInVisit Members

        public Visit Visit
        {
            get { return visit; }
            set
            {
                visit = value;
                // Keeps patient in step with the visit. A null visit leaves the previous patient
                // in place.
                if (value != null) patient = value.Patient;
            }
        }


        #endregion


        #region IAddInAttachment Members


        public bool Import(out IAddIn_AttachmentInfo[] attachmentInfos, ref Guid attachmentTypeUid, out bool includeInSummary, out Dictionary<string, object> structuredData)
        {
            MidmarkUtil.MidmarkVersion version = MidmarkUtil.EcgVersion;
            // Any version other than 8 or 10 shows an error and returns false, with every output
            // reset.
            switch (version)
            {
                case MidmarkUtil.MidmarkVersion.Version8:
                    return ver8_Import(out attachmentInfos, ref attachmentTypeUid, out includeInSummary, out structuredData);

                case MidmarkUtil.MidmarkVersion.Version10:
                    return ver10_Import(out attachmentInfos, ref attachmentTypeUid, out includeInSummary, out structuredData);

                default:
                    MessageBox.Show("The Midmark ECG control could not be created.  Please make sure you have installed their software.");
                    attachmentInfos = null;
                    attachmentTypeUid = Guid.Empty;
                    includeInSummary = false;
                    structuredData = null;
                    return false;
            }
        }

        private bool ver8_Import(out IAddIn_AttachmentInfo[] attachmentInfos, ref Guid attachmentTypeUid, out bool includeInSummary, out Dictionary<string, object> structuredData)
        {
            // Outputs are cleared first, so a failed license check or a failed control creation
            // still returns a defined state.
            attachmentInfos = null;
            attachmentTypeUid = Guid.Empty;
            includeInSummary = false;
            structuredData = null;
            if (!PrmApplication.ApplicationContext.CurrentUser.ValidateLicense("MIDMARKECG", parent, addIn.Name, "your reseller", false)) return false;

            this.attachmentInfos = new ArrayList();

            try
            {
                // Either step can throw when the ActiveX component is unavailable. The failure is
                // shown to the user and the import returns false with empty outputs.
                ecg = new AxECGACTIVEXLib.AxECGActiveX();
                parent.Controls.Add(ecg);
            }
            catch (Exception)
            {
                MessageBox.Show(parent, "The Midmark ECG control could not be created.  Please make sure you have installed their software.");
                return false;
            }

            int status;

            // Set the Patient Data
            Person person = patient.Person;
            // Birthdate is passed as an MM/dd/yyyy string. Each nonzero status code is handed to
            // MidmarkUtil.MidmarkException together with the name of the failing call.
            status = ecg.SetPatientData(person.LastName, person.FirstName, person.MiddleName, patient.ExternalID, person.Birthdate.ToString("MM/dd/yyyy"), MidmarkUtil.GetSex(person.Gender));
            if (status != 0) MidmarkUtil.MidmarkException(status, "SetPatientData");

            // Set the Technician Name
            ecg.SetTechnicianName(PrmApplication.ApplicationContext.CurrentUser.Name);

            // Set the Institution Name
            String key;
            String caption;
            // The institution name is set only when practice settings are found, and it uses the
            // key value, not the caption.
            if (MidmarkUtil.PracticeSettings(out key, out caption))
            {
                ecg.SetInstitutionName(key);
            }

            // Set the Vitals if available
            if (visit != null)
            {
                VitalInfo vital = visit.Vital;
                if (vital != null)
                {
                    // Blood Pressure (required)
                    status = ecg.SetBloodPressure(vital.Systolic, vital.Diastolic);
                    if (status != 0) MidmarkUtil.MidmarkException(status, "SetBloodPressure");

                    // Height and Weight (optional)
                    int heightFeet, heightInches, weightPounds, weightOunces;
                    vital.Height(out heightFeet, out heightInches);
                    vital.Weight(out weightPounds, out weightOunces);
                    // Weight goes in as fractional pounds and height as total inches. For example,
                    // 150 lb 8 oz becomes 150 + 8/16.0 = 150.5, and 5 ft 10 in becomes 5*12 + 10 =
                    // 70. Dividing by 16.0 keeps the ounces from being truncated by integer
                    // division.
                    status = ecg.SetWeightHeightInEnglishUnit(weightPounds + weightOunces / 16.0, heightFeet * 12 + heightInches);
                    if (status != 0) MidmarkUtil.MidmarkException(status, "SetWeightHeightInEnglishUnit");
                }
            }

            // Handlers are attached before StartECG, so reports raised during the test are
            // captured into the attachmentInfos field.
            ecg.ECGReportReady += new EventHandler(ecg_ECGReportReady);
            ecg.RRReportReady += new EventHandler(ecg_RRReportReady);
            ecg.ECGEnding += new EventHandler(ecg_ECGEnding);

            // Reset before starting, so a flag left over from an earlier run does not end the wait
            // at once.
            done = false;
            status = ecg.StartECG("xdxrevknsp");
            if (status != 0) MidmarkUtil.MidmarkException(status, "StartECG");
            while (!done) Application.DoEvents();
            // The DoEvents loop above keeps the UI and the control's events running on this thread
            // until ECGEnding fires. The collected reports, possibly none, then become the output
            // array.
            attachmentInfos = (IAddIn_AttachmentInfo[])this.attachmentInfos.ToArray(typeof(IAddIn_AttachmentInfo));

            return true;

        }

        private bool ver10_Import(out IAddIn_AttachmentInfo[] attachmentInfos, ref Guid attachmentTypeUid, out bool includeInSummary, out Dictionary<string, object> structuredData)
        {
            attachmentInfos = null;
            attachmentTypeUid = Guid.Empty;
            includeInSummary = false;
            structuredData = null;
            if (!PrmApplication.ApplicationContext.CurrentUser.ValidateLicense("MIDMARKECG", parent, addIn.Name, "your reseller", false))
            {
                return false;
            }
            this.attachmentInfos = new ArrayList();

            // The helper lives in a child AppDomain. childDomain must be unloaded once the
            // helper's results have been read.
            ECGHelper helper = DomainAndHelperCreate(out AppDomain childDomain);

            Person person = patient.Person;

            //find and save historical data into cache
            List<DeviceReport> deviceReportsList = new List<DeviceReport>();
            using (ObjectContext objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                string fileExtension = ".midmark_ecg";
                MidmarkUtil.SelectAndSaveHistoricalReports(attachmentInfos?[0], objectContext, patient.PersonUid, fileExtension, deviceReportsList, false);
            }
           
               
            // Version 10 takes a DateTime birth date and the version 10 sex mapping, unlike the
            // string date used by the version 8 control.
            Midmark.IQconnect.Models.PatientInfo patientInfo = new Midmark.IQconnect.Models.PatientInfo
            {
                LastName = person.LastName,
                FirstName = person.FirstName,
                MiddleName = person.MiddleName,
                PatientId = patient.ExternalID,
                DOB = person.Birthdate,
                PatientSex = MidmarkUtil.ver10_GetSex(person.Gender)
            };

            Midmark.IQconnect.Models.ReportInfo reportInfo = new Midmark.IQconnect.Models.ReportInfo
            {
                Technician = PrmApplication.ApplicationContext.CurrentUser.Name
            };

            // Set the Vitals if available
            if (visit != null)
            {
                VitalInfo vital = visit.Vital;
                if (vital != null)
                {
                    // Blood Pressure (required)
                    patientInfo.SystolicBP = vital.Systolic;
                    patientInfo.DiastolicBP = vital.Diastolic;

                    // Height and Weight (optional)
                    int heightFeet, heightInches, weightPounds, weightOunces;
                    vital.Height(out heightFeet, out heightInches);
                    vital.Weight(out weightPounds, out weightOunces);
                    // Uses the same conversions as version 8, stored as float. For example, 5 ft
                    // 10 in gives 70 and 150 lb 8 oz gives 150.5.
                    patientInfo.HeightInInches = Convert.ToSingle(heightFeet * 12 + heightInches);
                    patientInfo.WeightInLb = Convert.ToSingle(weightPounds + weightOunces / 16.0);
                }
            }
            // The helper receives the patient data, the historical report list and the technician.
            // The loop below pumps messages until the helper sets done.
            helper.RunTestInNewProcess(patientInfo, deviceReportsList, reportInfo);

            while (!helper.done) Application.DoEvents();
                

            // Reports are saved and attachments read while the helper's domain is still loaded.
            // Calls into an unloaded AppDomain throw AppDomainUnloadedException, so CleanUp and
            // Unload come last.
            SaveAllReports(helper);

            // Return the attachments
            attachmentInfos = (IAddIn_AttachmentInfo[])helper.attachmentInfos.ToArray(typeof(IAddIn_AttachmentInfo));

            //Empty the helper
            helper.CleanUp();
            AppDomain.Unload(childDomain);
            deviceReportsList?.Clear(); //empty the list of devicereports
            deviceReportsList = null; //empty the list that is not emptied in the helper class
            return true;
        }

        public void Display(ref IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified)
        {
            // Viewing through this interface goes to MidmarkUtil with the current patient, visit
            // and read-only flag, and modified comes back from it.
            MidmarkUtil util = new MidmarkUtil(patient, visit, readOnly);
            util.Display(parent, ref attachmentInfo, readOnly, out modified, null);
        }

        #endregion
        #region IAddInAttachmentInfo extrensions
        /// <summary>
        /// Opens a stored attachment in the child-domain helper for the given patient rather than
        /// the patient field. fileExtensions chooses between importing a .car file and displaying a
        /// report.
        /// </summary>
        public void Display(ref IAddIn_AttachmentInfo attachmentInfo, Patient patient, out bool modified, string fileExtensions)
        {
            PatientInfo patientInfo = null;


            ECGHelper helper = DomainAndHelperCreate(out AppDomain childDomain);

            //GUID to specify what we want to open
            Guid openLocation = MidmarkUtil.ecgId;

            //find and save historical data into cache
            Attachment anAttachment = null;
            List<DeviceReport> deviceReportList = new List<DeviceReport>();
            using (ObjectContext objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                string fileExtension = ".midmark_ecg";
                // Both lookups receive deviceReportList, which is then handed to the helper.
                anAttachment = MidmarkUtil.FindAttachmentInfoandAddtoReportList(attachmentInfo, patient.PersonUid, objectContext, deviceReportList);
                MidmarkUtil.SelectAndSaveHistoricalReports(attachmentInfo, objectContext, patient.PersonUid, fileExtension, deviceReportList, true);
            }


            if (patientInfo == null)
            {
                Person person = patient.Person;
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

            //detect file type
            if (fileExtensions == ".car")
            {
                // The comparison is exact and case-sensitive, so an extension such as ".CAR" takes
                // the display path.
                helper.runImportCarInNewProcess(ref attachmentInfo, deviceReportList, patientInfo);
            }
            else
            {
                helper.runDisplayInNewProcess(ref attachmentInfo, deviceReportList, patientInfo);
            }

            //then wait until helper is done
            while (!helper.done) Application.DoEvents();
            // modified is reported true once the helper finishes, whatever it did.
            modified = true;

            if (helper.attachmentInfos.Count > 0)
            {
                // When the helper produced attachments, the first one replaces the caller's
                // attachmentInfo through the ref parameter. Otherwise the caller's value is kept.
                attachmentInfo = (IAddIn_AttachmentInfo)helper.attachmentInfos[0];
            }
            //then save everything to DB
            SaveAllReports(helper);

            //Empty the helper
            helper.CleanUp();
            // The domain is unloaded only after results are copied out and saved, as in
            // ver10_Import.
            AppDomain.Unload(childDomain);
            deviceReportList?.Clear(); //empty the list of devicereports
            deviceReportList = null; //empty the list that is not emptied in the helper class
        }

        private static void SaveAllReports(ECGHelper helper)
        {
            // Each save uses a fresh object context. The list is cleared after saving, so a second
            // call does not store the same reports again.
            using (ObjectContext objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                if (helper.deviceReportList != null)
                {
                    MidmarkUtil.SaveReportstoAttachments(objectContext, helper.deviceReportList);
                    helper.deviceReportList.Clear();
                }
            }
        }

        /// <summary>
        /// The child domain shares the base directory and configuration file, so it probes the same
        /// folder and applies the same binding redirects, and code download is disallowed. The
        /// helper is instantiated from this assembly inside the child domain, and the caller owns
        /// the returned domain.
        /// </summary>
        private static ECGHelper DomainAndHelperCreate(out AppDomain childDomain)
        {
            AppDomainSetup domaininfo = new AppDomainSetup();
            domaininfo.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            domaininfo.DisallowBindingRedirects = false;

            domaininfo.DisallowCodeDownload = true;
            // The configuration file for this AppDomain. This configuration file controls
            // binding redirects, probing paths, and binding exceptions for this AppDomain
            domaininfo.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;

            childDomain = AppDomain.CreateDomain("ecg domain", null, domaininfo);
            //create our helper
            ECGHelper helper = (ECGHelper)childDomain.CreateInstanceAndUnwrap(
                Assembly.GetExecutingAssembly().FullName,
                typeof(ECGHelper).FullName);
            return helper;
        }
        #endregion
        private void ecg_ECGReportReady(object sender, System.EventArgs e)
        {
            int length = ecg.GetECGReportLength();
            // A zero or negative length means no ECG report is available, and nothing is added.
            if (length <= 0) return;

            IAddIn_AttachmentInfo info = new IAddIn_AttachmentInfo();
            info.filename = "ECG Report";
            info.contentType = ".midmark_ecg";
            MidmarkUtil.GenerateThumbnail(MidmarkUtil.ImageIndex.ECG_DEVICE, out info.thumbnailBuffer, out info.thumbnailContentType);

            // The control returns the report as an object, which is cast to a byte array for the
            // attachment buffer.
            info.buffer = (byte[])ecg.GetECGReportToMemory();
            attachmentInfos.Add(info);
        }

        private void ecg_RRReportReady(object sender, System.EventArgs e)
        {
            int length = ecg.GetRRReportLength();
            if (length <= 0) return;

            IAddIn_AttachmentInfo info = new IAddIn_AttachmentInfo();
            info.filename = "RR Report";
            info.contentType = ".midmark_ecg";
            // RR reports share the .midmark_ecg content type but use the ERC thumbnail image.
            MidmarkUtil.GenerateThumbnail(MidmarkUtil.ImageIndex.ERC, out info.thumbnailBuffer, out info.thumbnailContentType);

            info.buffer = (byte[])ecg.GetRRReportToMemory();
            attachmentInfos.Add(info);
        }

        private void ecg_ECGEnding(object sender, System.EventArgs e)
        {
            // Ends the wait loop in ver8_Import.
            done = true;
        }

    }
}

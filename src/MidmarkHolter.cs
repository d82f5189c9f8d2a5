/*
 * Attachment add-in for Holter reports: Import records a new Holter session through the device SDK
 * and returns it as one attachment, and Display opens a stored one through MidmarkUtil. The host
 * supplies context through Init and the Patient, Visit or Appointment setters, and Import reads
 * the patient's Person without a null check. Import checks the SDK version, the license and the
 * installed device, attaches the report-ready and end-test handlers, starts the test, and pumps
 * window messages until done is set. The report-ready handler leaves its result in the
 * attachmentInfo field, which Import returns.
 */
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace cyviRix.Prm.AddIns {
    public class MidmarkHolter : IAddInAttachment, IAddInVisit, IAddInAppointment, IAddInPatient {
        private Control parent;
        private Patient patient;
        private Visit visit;
        private ListAddIn addIn;
        /// <summary>
        /// Shared with HolterReportReady: ver10_Import resets it before the test and returns
        /// whatever the handler stored last.
        /// </summary>
        private IAddIn_AttachmentInfo attachmentInfo;
        /// <summary>
        /// Cleared before StartTest and set by HolterEndTest; the import loop waits until it is
        /// true.
        /// </summary>
        private bool done = false;


        public MidmarkHolter() {

        }

        #region IDisposable Members

        public void Dispose() {
		}

        #endregion

        #region IAddInBase Members

        /// <summary>
        /// The cast throws InvalidCastException when parent is not a Control; the form found below
        /// is not stored.
        /// </summary>
        public void Init(cyviRix.Prm.BusinessObject.ListAddIn addIn, IWin32Window parent) {
            this.addIn = addIn;

            this.parent = (Control)parent;
            Client.UI.BaseControls.PrmForm form = parent as Client.UI.BaseControls.PrmForm;
            if (form == null && parent is Client.UI.BaseControls.PrmUserControl) {
                form = (parent as Client.UI.BaseControls.PrmUserControl).ParentForm;
            }
        }

        public cyviRix.Prm.BusinessObject.Patient Patient {
            get { return patient; }
            set { this.patient = value; }
        }

        #endregion

        #region IAddInAppointment Members

        /// <summary>
        /// The getter always returns null. Setting a non-null appointment only replaces patient,
        /// and setting null leaves patient unchanged.
        /// </summary>
        public Appointment Appointment {
            get { return null; }
            set {
                if (value != null) {
                    patient = value.Patient;
                }
            }
        }
        #endregion

        #region IAddInVisit Members

        /// <summary>
        /// A null visit is stored, but the current patient is kept.
        /// </summary>
        public Visit Visit {
            get { return this.visit; }
            set {
                this.visit = value;
                if (value != null) {
                    this.patient = value.Patient;
                }
            }
        }

        #endregion

        #region IAddInAttachment Members

        /// <summary>
        /// Branches on the installed SDK version. Every branch assigns all out parameters, as C#
        /// requires, and only version 10 goes on to a capture.
        /// </summary>
        public bool Import(out IAddIn_AttachmentInfo[] attachmentInfos, ref System.Guid attachmentTypeUid, out bool includeInSummary, out Dictionary<string, object> structuredData) {

            //VERSION CHECK
            if (MidmarkUtil.Version == MidmarkUtil.MidmarkVersion.Version8) {
                MessageBox.Show("Midmark SDK Version 10 is required for holter. Please contact support to install Version 10.");
                attachmentInfos = null;
                attachmentTypeUid = System.Guid.Empty;
                includeInSummary = false;
                structuredData = null;
                return false;
            }
            else if (MidmarkUtil.Version == MidmarkUtil.MidmarkVersion.Version10) {
                return ver10_Import(out attachmentInfos, ref attachmentTypeUid, out includeInSummary, out structuredData);
            }
            else {
                MessageBox.Show("The Midmark ECG control could not be created.  Please make sure you have installed their software.");
                attachmentInfos = null;
                attachmentTypeUid = System.Guid.Empty;
                includeInSummary = false;
                structuredData = null;
                return false;
            }
        }

        /// <summary>
        /// The out parameters are preset so that the early returns below hand back null, Guid.Empty
        /// and false.
        /// </summary>
        private bool ver10_Import(out IAddIn_AttachmentInfo[] attachmentInfos, ref System.Guid attachmentTypeUid, out bool includeInSummary, out Dictionary<string, object> structuredData) {
            attachmentInfos = null;
            attachmentTypeUid = System.Guid.Empty;
            includeInSummary = false;
            structuredData = null;

            if (!PrmApplication.ApplicationContext.CurrentUser.ValidateLicense("MIDMARKHOLT", parent, this.addIn.Name, "your reseller")) {
                return false;
            }

            var installedDevices = Midmark.IQconnect.EMRSDK.GetInstalledDevices().Select(d => d.DeviceId);
            if (!installedDevices.Contains(MidmarkUtil.holterId)) {
                MessageBox.Show(parent, "The Midmark Holter Analysis control could not be created.  Please make sure you have installed their software.");
                return false;
            }
            // Throws NullReferenceException if no patient was set through Patient, Visit or
            // Appointment.
            Person person = this.patient.Person;
            // patient data for launching the Midmark control
            Midmark.IQconnect.Models.PatientInfo patientInfo = new Midmark.IQconnect.Models.PatientInfo {
                LastName = person.LastName,
                FirstName = person.FirstName,
                MiddleName = person.MiddleName,
                PatientId = this.patient.ExternalID,
                DOB = person.Birthdate,
                PatientSex = MidmarkUtil.ver10_GetSex(person.Gender)
            };

            Midmark.IQconnect.Models.ReportInfo reportInfo = new Midmark.IQconnect.Models.ReportInfo {
                Technician = PrmApplication.ApplicationContext.CurrentUser.Name
            };
            Midmark.IQconnect.EMRSDK.evReportReady += HolterReportReady; // subscribe to the event
            Midmark.IQconnect.EMRSDK.evEndTest += HolterEndTest; // subscribe to the event

            done = false;
            // A fresh empty record means a report stored during an earlier import cannot be
            // returned for this one.
            attachmentInfo = new IAddIn_AttachmentInfo();
            Midmark.IQconnect.EMRSDK.StartTest(MidmarkUtil.holterId, patientInfo, reportInfo);
            // Application.DoEvents processes pending window messages while waiting, so the UI
            // keeps responding; the loop has no timeout and exits only once HolterEndTest sets
            // done.
            while (!done) {
                Application.DoEvents();
            }
            // The array always has one element, even when no report arrived.
            attachmentInfos = new IAddIn_AttachmentInfo[1];
            attachmentInfos[0] = attachmentInfo;

            Midmark.IQconnect.EMRSDK.evReportReady -= HolterReportReady;
            Midmark.IQconnect.EMRSDK.evEndTest -= HolterEndTest;

            // True only when a report with data arrived. For example, an end-test signal with no
            // report leaves buffer null, so the result is false.
            return attachmentInfo.buffer != null;

        }

        /// <summary>
        /// Version 10 opens the attachment through MidmarkUtil with no extra patient info; the
        /// other branches only set modified to false and show a message.
        /// </summary>
        public void Display(ref IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified) {


            //VERSION CHECK
            if (MidmarkUtil.Version == MidmarkUtil.MidmarkVersion.Version8) {
                modified = false;
                MessageBox.Show("Midmark SDK Version 10 is required for holter. Please contact support to install Version 10.");
            }
            else if (MidmarkUtil.Version == MidmarkUtil.MidmarkVersion.Version10) {
                MidmarkUtil util = new MidmarkUtil(this.patient, this.visit, readOnly);
                util.Display(this.parent, ref attachmentInfo, readOnly, out modified, null);
            }
            else {
                modified = false;
                MessageBox.Show("The Midmark control could not be created.  Please make sure you have installed their software.");
            }

        }

        #endregion

        #region HolterCallBacks
        /// <summary>
        /// Replaces attachmentInfo on every call, so if two reports arrive before the test ends
        /// only the second is returned; no type or empty-data check is made here.
        /// </summary>
        private void HolterReportReady(Midmark.IQconnect.Models.DeviceReport devRpt) {
            attachmentInfo = new IAddIn_AttachmentInfo();
            attachmentInfo.filename = "Holter Report";
            attachmentInfo.buffer = devRpt.ReportData;
            attachmentInfo.contentType = ".midmark_holter";
            /* Note the thumbnail image is only a demo bitmap and is not indicative of the actual device status or content.*/
            MidmarkUtil.GenerateThumbnail(MidmarkUtil.ImageIndex.HOLTER, out attachmentInfo.thumbnailBuffer, out attachmentInfo.thumbnailContentType);
        }

        private void HolterEndTest() {
            done = true;
        }

        #endregion

    }
}

/*
 * Attachment add-in for spirometry: Import runs the spirometry control for the current patient and
 * visit and wraps its report bytes as one attachment, and Display opens a stored attachment
 * through MidmarkUtil. Context comes from Init and from the Patient, Visit and Appointment
 * setters, which fill the fields that Import and Display read.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.BusinessObject;
using Midmark.IQconnect.Models;
using Midmark.IQconnect;

namespace cyviRix.Prm.AddIns
{
	public class MidmarkSpiro : IAddInAttachment, IAddInVisit, IAddInAppointment, IAddInPatient
	{
		private Control parent;
		private Patient patient;
		private Visit visit;
		private ListAddIn addIn;

		public MidmarkSpiro()
		{

		}

        #region IDisposable Members

        public void Dispose()
		{
		}

		#endregion
		#region IAddIn Members

		/// <summary>
		/// Returns false with no attachment when the license check fails, when the control does not
		/// start, or when it produces no report.
		/// </summary>
		public bool Import(out IAddIn_AttachmentInfo[] attachmentInfos, ref Guid attachmentTypeUid, out bool includeInSummary, out System.Collections.Generic.Dictionary<string, object> structuredData)
		{
			attachmentInfos = null;
			attachmentTypeUid = new Guid();

			includeInSummary = false;
            structuredData = null;

			if (!PrmApplication.ApplicationContext.CurrentUser.ValidateLicense("MIDMARKSPIRO", parent, this.addIn.Name, "your reseller"))
			{
				return false;
			}
			
			// The using block disposes the control on every return path, after its Report has been
			// assigned to the attachment.
			using (MidmarkSpiroControl spiroControl = new MidmarkSpiroControl(this.parent))
			{
				// load Midmark spiro control
				if (!spiroControl.Start(this.patient, this.visit, true))
				{
					return false;
				}

                //generate the midmark spirometry report
                if (spiroControl.Report == null)
				{
					return false;
				}
                // include the spiro report as an attachment.
                // The midmark spiro report type is a binary-based file.
                IAddIn_AttachmentInfo attachmentInfo = new IAddIn_AttachmentInfo();

					attachmentInfo.filename = "Spiro Report";
					attachmentInfo.contentType = ".midmark_spiro";
					attachmentInfo.buffer = spiroControl.Report;
					/* Note the thumbnail image is only a demo bitmap and is not indicative of the actual device status or content.*/
					MidmarkUtil.GenerateThumbnail(MidmarkUtil.ImageIndex.SPIRO_DEVICE, out attachmentInfo.thumbnailBuffer, out attachmentInfo.thumbnailContentType);
					// A one-element array; this is the only path that leaves attachmentInfos
					// non-null.
					attachmentInfos = new IAddIn_AttachmentInfo[] { attachmentInfo };



				return true;
			}
		}

		/// <summary>
		/// Version 8 opens the attachment without patient info; any other version passes the info
		/// that GetPatientInfo builds from patient and visit.
		/// </summary>
		public void Display(ref IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified)
		{
            MidmarkUtil util = new MidmarkUtil(this.patient, this.visit, readOnly);

            if (MidmarkUtil.Version == MidmarkUtil.MidmarkVersion.Version8) {
                util.Display(this.parent, ref attachmentInfo, readOnly, out modified, null);
            }
            else {
                util.Display(this.parent, ref attachmentInfo, readOnly, out modified, MidmarkSpiroControl.GetPatientInfo(this.patient, this.visit));
            }
            // Brings the form that holds parent to the front once util.Display returns.
            parent.FindForm().BringToFront();

        }
        #endregion

        #region IAddInBase Members

        public void Init(cyviRix.Prm.BusinessObject.ListAddIn addIn, IWin32Window parent)
		{
			this.addIn = addIn;

			// Unlike the Holter add-in, as gives a null parent instead of throwing when the window
			// is not a Control.
			this.parent = parent as Control;
			Client.UI.BaseControls.PrmForm form = parent as Client.UI.BaseControls.PrmForm;
			if (form == null && parent is Client.UI.BaseControls.PrmUserControl)
			{
				form = ((Client.UI.BaseControls.PrmUserControl)parent).ParentForm;
			}
		}

		public Patient Patient
		{
			get { return this.patient; }
			set { this.patient = value; }
		}

		#endregion

		#region IAddInAppointment Members

		/// <summary>
		/// Same as in the Holter add-in: the getter returns null, and the setter copies a non-null
		/// appointment's patient.
		/// </summary>
		public Appointment Appointment
		{
			get { return null; }
			set
			{
				if (value != null)
				{
					this.patient = value.Patient;
				}
			}
		}
		#endregion

		#region IAddInVisit Members

		public Visit Visit
		{
			get { return this.visit; }
			set
			{
				this.visit = value;
				if (value != null)
				{
					this.patient = value.Patient;
				}
			}
		}

		#endregion

	}
}

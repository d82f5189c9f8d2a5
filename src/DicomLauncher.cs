/*
 * Opens a non-modal DICOM viewer form for a patient and visit handed over by the host. The host
 * sets Patient, Visit or Appointment, then calls Show; setting Visit or Appointment also replaces
 * the patient with theirs.
 */
namespace cyviRix.Prm.AddIns
{
	using System;
	using System.Windows.Forms;

	using cyviRix.Prm.BusinessObject;
	using cyviRix.Prm.Client.Data;
	using cyviRix.Prm.Client.Interfaces;
	using cyviRix.Prm.Client.UI.Attachments;
	using cyviRix.Prm.Client.UI.BaseControls;

	public class DicomLauncher : IAddInForm, IAddInPatient, IAddIn, IDisposable, IAddInVisit, IAddInAppointment
	{
		private Control parent;
		private Patient patient;
		private Visit visit;
		private ListAddIn addIn;
		/// <summary>
		/// The viewer gets whatever Patient and Visit hold when Show is called, so they must be set
		/// first; fromAddInTypeUid is not read.
		/// </summary>
		public void Show(Guid fromAddInTypeUid)
		{
			FormDICOMViewer viewer = new FormDICOMViewer(this.Patient, this.Visit);
			viewer.Show();
		}

		void SyncTaskManagerClient_CommunicationExceptionEvent(object sender, Neo.Core.Util.RetryEventArgs e)
		{
			Control p = new System.Windows.Forms.Control();
			ControlUtility.CommunicationRetryDialog(p, e);
		}

		public bool Modal
		{
			get
			{
				return false;
			}
		}


		/// <summary>
		/// Initialize the add-in
		/// </summary>
		/// <param name="addIn">Add-in description</param>
		/// <param name="parent">Client's parent</param>
		public void Init(ListAddIn addIn, IWin32Window parent)
		{
			this.addIn = addIn;

			// The cast yields null when parent is not a WinForms Control.
			this.parent = parent as System.Windows.Forms.Control;
		}


		/// <summary>
		/// Patient object
		/// </summary>
		public Patient Patient
		{
			get
			{
				return this.patient;
			}
			set
			{
				this.patient = value;
			}
		}

		/// <summary>
		/// Appointmnet object
		/// </summary>
		public Appointment Appointment
		{
			get
			{
				return null;
			}
			set
			{
				// The appointment itself is not stored, and a null one leaves the patient as it
				// was.
				if (value != null)
				{
					this.patient = value.Patient;
				}
			}
		}

		/// <summary>
		/// Visit object
		/// </summary>
		public Visit Visit
		{
			get
			{
				return this.visit;
			}
			set
			{
				// A null visit is stored but keeps the current patient.
				this.visit = value;
				if (value != null)
				{
					this.patient = value.Patient;
				}
			}
		}

		public void Dispose()
		{
		}
	}
}

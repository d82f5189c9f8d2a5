/*
 * An add-in that captures spot vital signs. Import checks the license for the add-in, shows a
 * modal edit form around a capture control and returns the control's VitalInfo when the user
 * confirms. Init must run before Import, which reads the add-in's name. The patient can be set
 * directly, or it is taken from an assigned appointment or visit.
 */
using System;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.AddIns
{
	public class SpotVitalSigns : IAddInVitals, IAddInVisit, IAddInAppointment, IAddInPatient
	{
		protected Patient patient;
		protected Visit visit;

		private System.Windows.Forms.IWin32Window parent;
        private ListAddIn addIn;

		public SpotVitalSigns()
		{
		}

        public bool Import(out VitalInfo vitalInfo)
        {
            // A failed check returns false with a null vitalInfo before any form appears.
            if (!PrmApplication.ApplicationContext.CurrentUser.ValidateLicense("WASVS", parent, addIn.Name, "your reseller", false))
            {
                vitalInfo = null;
                return false;
            }
            try
            {
                ControlSpotVitalSigns control = new ControlSpotVitalSigns();
                using (FormEdit form = new FormEdit("Capture Spot Vital Signs", Guid.Empty, control))
                {
                    if (form.ShowDialog() != DialogResult.OK)
                    {
                        vitalInfo = null;
                        return false;
                    }
                    // VitalInfo is read inside the using block, before the form is disposed.
                    vitalInfo = control.VitalInfo;
                }
                return true;
            }
            catch (Exception exc)
            {
                // Any exception is shown to the user and turned into a false result with vitalInfo
                // null.
                ExceptionUI.DisplayException(exc);
            }
            vitalInfo = null;
            return false;
        }
        #region IAddIn Members

        public void Init(ListAddIn addIn, System.Windows.Forms.IWin32Window parent)
        {
            this.addIn = addIn;
            this.parent = parent;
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

        #region IAddInAppointment Members

        public Appointment Appointment
        {
            get
            {

                // Always returns null. Assigning an appointment only copies its patient, and a
                // null appointment leaves the patient unchanged.
                return null;
            }
            set
            {
                if (value != null)
                    patient = value.Patient;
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
                visit = value;
                // A null visit clears the visit but keeps the current patient.
                if (visit != null)
                    patient = visit.Patient;
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
           
        }

        #endregion
    }
}

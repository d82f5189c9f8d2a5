#if FN
using System;
using System.Windows.Forms;

using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.BusinessObject;

namespace cyviRix.Prm.AddIns
{
	public class SampleFNCSOSP : IAddInSOSP
	{
        protected Patient patient;
        protected Visit visit = null;

        #region IAddInSOSP Members

        public string[] ServicesPerformed
        {
            get
            {
                return new string[5] {"99211", "99212", "99213", "99214", "99215"};
            }
        }

        public string[] ServicesOrdered
        {
            get
            {
                return new string[5] {"99201", "99202", "99203", "99204", "99205"};
            }
        }
        #endregion
        #region IAddIn Members

        public void Init(ListAddIn addIn, IWin32Window parent)
        {
           
        }

        #endregion

        #region IAddInPatient Members

        public Patient Patient
        {
            set
            {
                patient = value;
            }
            get
            {
                return patient;
            }
        }

        #endregion

        #region IAddInAppointment Members

        public Appointment Appointment
        {
            set
            {
                if (value != null)
                {
                    patient = value.Patient;
                }
            }
            get
            {
                return null;
            }
        }

        #endregion

        #region IAddInVisit Members

        public Visit Visit
        {
            set
            {
                visit = value;
                if (value != null)
                {
                    patient = value.Patient;
                }
            }
            get
            {
                return visit;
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
#endif

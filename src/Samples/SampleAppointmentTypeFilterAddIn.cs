/*
 * Hands the host a fixed list of appointment type IDs through the filter interface. The patient
 * and appointment members take values and discard them, and the getters return null, so the list
 * never depends on the open record.
 */
using System;
using System.Windows.Forms;

using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.BusinessObject;

namespace cyviRix.Prm.AddIns.Samples
{
	internal class SampleAppointmentTypeFilterAddIn : IAddInAppointmentTypeFilter
	{

        #region IAddInAppointmentTypeFilter Members

        public string[] AppointmentTypeIDs
        {
            get
            {
                // A new array is built on every read, so a caller that changes its copy cannot
                // alter what later reads return.
                return new string[3] {"fu", "np", "ov"};
            }
        }

        #endregion
        #region IAddInAppointment Members

        public Appointment Appointment
        {
            // The value is dropped, so the getter below returns null even right after a set.
            set
            {
                
            }
            get
            {
                return null;
            }
        }

        #endregion
        #region IAddInPatient Members

        public Patient Patient
        {
            set
            {
                
            }
            get
            {
                return null;
            }
        }

        #endregion
        #region IAddIn Members

        /// <summary>
        /// Holds no state or resources, so Init and Dispose have nothing to do.
        /// </summary>
        public void Init(ListAddIn addIn, IWin32Window parent)
        {
            
        }

        #endregion
        #region IDisposable Members

        public void Dispose()
        {
            
        }

        #endregion
    }
}

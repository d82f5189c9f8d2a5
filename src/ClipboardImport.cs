/*
 * Provides the host-facing add-in members without keeping any context: Init keeps the host window
 * handle, Dispose releases nothing, and the Patient, Appointment and Visit properties accept
 * assignments but always read back null.
 */
using System;
using System.Windows.Forms;

using cyviRix.Prm.Client.Data.PrmApplication;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.BusinessObject;

using AppLogger = cyviRix.Prm.Client.Data.PrmApplication.PrmApplicationLogger;

namespace cyviRix.Prm.AddIns
{
    public partial class ClipboardImport : IAddInAttachment, IAddInVisit, IAddInAppointment, IAddInPatient, IAddIn, IDisposable
    {
        /// <summary>
        /// Host window handle stored by Init; it stays null until the host calls Init.
        /// </summary>
        IWin32Window parent;

        #region IAddIn Members

        /// <summary>
        /// Method is called after instantiation of the addIn object
        /// </summary>
        /// <param name="addIn">Add-In's contribution</param>
        /// <param name="parent">Window handle of the host</param>
        public void Init(ListAddIn addIn, IWin32Window parent)
        {
            this.parent = parent;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion

        #region IAddInPatient Members

        /// <summary>
        /// The setter discards the value, so a patient assigned by the host is not kept and the
        /// getter returns null.
        /// </summary>
        public Patient Patient
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        #endregion

        #region IAddInAppointment Members

        /// <summary>
        /// As with Patient, an assigned appointment is dropped and reads back as null.
        /// </summary>
        public Appointment Appointment
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        #endregion

        #region IAddInVisit Members

        /// <summary>
        /// An assigned visit is dropped in the same way and reads back as null.
        /// </summary>
        public Visit Visit
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

       
        #endregion
    }
}

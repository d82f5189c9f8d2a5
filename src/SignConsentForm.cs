/*
 * Creates signed consent form attachments for the current patient. Import shows a find dialog over
 * ListConsentForm entries, then passes the chosen form's GUID and the patient's person to
 * SignatureConsentDocument, which returns the attachments. Init supplies the window and object
 * context, and Patient must be set before Import, since it is dereferenced there.
 */
using System;
using System.Collections.Generic;
using cyviRix.Prm.Client.Interfaces;
using Neo.Core;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.Attachments;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Find;
using FarPoint.Win.Spread;
using cyviRix.Prm.Client.UtilityLibrary;
using Vintasoft.Twain;
using Vintasoft.Twain.ImageEncoders;

namespace cyviRix.Prm.AddIns
{
    public class SignConsentForm : IAddInAttachment, IAddInVisit, IAddInAppointment, IAddInPatient
    {
        #region - Protected Members -
        /// <summary>
        /// The parent UI window
        /// </summary>
        protected IWin32Window parent;

        /// <summary>
        /// The object context
        /// </summary>
        protected ObjectContext objectContext;

        private Patient patient;
        #endregion

        #region - Construction/Destruction -
        public SignConsentForm()
        {
        }
        #endregion

        #region - Public Methods -
        public bool Import(out IAddIn_AttachmentInfo[] attachmentInfos, ref Guid attachmentTypeUid, out bool includeInSummary, out Dictionary<string, object> structuredData)
        {
            attachmentInfos = null;
            includeInSummary = false;
            structuredData = null;

            using (FormFind form = new FormFind(objectContext, "ListConsentForm"))
            {
                // The dialog's context is reset and limited to patient-rooted entries before it is
                // shown.
                form.ControlContext.Clear();

                form.ControlContext.Add(@"RootObjectType", "Patient");                

                DialogResult result = form.ShowDialog(parent);
                // Only Cancel ends the import here; any other dialog result goes on with the
                // selected GUID.
                if (result == DialogResult.Cancel) return false;

                Patient patient = this.Patient;
                attachmentInfos = SignatureConsentDocument.ProcessSignatureConsentDocument(parent, patient.Context, form.ControlFind.SelectedGuid, patient.PersonUid);
                
                // Succeeds only when at least one attachment was produced; a null or empty result
                // counts as nothing imported.
                if (attachmentInfos != null && attachmentInfos.Length > 0)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Viewing is not offered, so any call throws.
        /// </summary>
        public void Display(ref IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region - Public Properties -
        public Visit Visit
        {
            get { return null; }
            set { }
        }

        public Appointment Appointment
        {
            get
            {
                return null;
            }
            set { }
        }

        /// <summary>
        /// Of the three context properties, this is the only one that keeps its value; Visit and
        /// Appointment return null.
        /// </summary>
        public Patient Patient
        {
            get { return this.patient; }
            set { this.patient = value; }
        }
        #endregion

        #region - Public Methods -
        /// <summary>
        /// The context comes from the add-in record, and the find dialog queries it.
        /// </summary>
        public void Init(ListAddIn addIn, System.Windows.Forms.IWin32Window parent)
        {
            this.parent = parent;
            this.objectContext = addIn.Context;
        }
        #endregion

        #region - IDisposable Members -
        public void Dispose()
        {
        }
        #endregion
    }
}

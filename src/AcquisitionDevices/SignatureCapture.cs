/*
 * Wraps a modal TopazSignatureForm behind the signature-capture add-in interface. InitializePad
 * creates a fresh form, shows it modally and records whether the user closed it with OK.
 * SignatureAccepted and GetSignature then report that outcome and return the captured bitmap. A
 * request to hide the permanent-signature checkbox made before any form exists is remembered and
 * applied to every form created afterwards. Dispose releases the current form.
 */
using System.Drawing;
using System.Windows.Forms;

using cyviRix.FrameworkBO;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.AddIns.AcquisitionDevices
{
    /// <summary>
    /// An AddIn for capturing user signatures for use in DemographicsV4
    /// </summary>
    public class SignatureCapture : IAddInSignatureCapture
    {
        /// <summary>
        /// Set only when the last shown dialog returned OK, and reset at the start of each
        /// InitializePad call.
        /// </summary>
        private bool accepted = false;
        private TopazSignatureForm form = null;
        /// <summary>
        /// Set when HidePermanentSignature is called while no form exists. It is never cleared, so
        /// every later InitializePad hides the checkbox.
        /// </summary>
        private bool deferHide = false;

        #region IAddIn Members

        public void Init(cyviRix.Prm.BusinessObject.ListAddIn addIn, IWin32Window parent)
        {
        }

        public void Dispose()
        {
            if (form != null)
            {
                if (!form.IsDisposed)
                {
                    form.Dispose();
                }

                form = null;
            }
        }

        #endregion

        #region IAddInSignatureCapture Members

        public bool InitializePad(string type, string title)
        {
            accepted = false;
            // A new form replaces any previous one on every call, so GetSignature and
            // IsPermanentSignature refer to the most recent pad.
            form = new TopazSignatureForm();

            if (form.InitializePad(type, title))
            {
                if (deferHide)
                {
                    form.HidePermanentCheckbox();
                }

                DialogResult result = form.ShowDialog();
                
                if (result == DialogResult.OK)
                {
                    accepted = true;
                }

                // Returns true whenever the pad initialized, whether the user accepted or
                // cancelled; SignatureAccepted tells the two apart.
                return true;
            }            

            // Pad initialization failed, so the dialog is never shown and accepted stays false.
            return false;
        }

        public DialogResult SignatureAccepted()
        {
            if (!accepted)
            {
                return DialogResult.Cancel;
            }

            return DialogResult.OK;
        }

        public Bitmap GetSignature()
        {
            // Returns null until a dialog has been accepted, and also after Dispose has cleared
            // the form.
            if (form != null && accepted)
            {
                return form.GetSignature();
            }

            return null;
        }

        public void HidePermanentSignature()
        {
            if (form != null)
            {
                form.HidePermanentCheckbox();
            }
            else
            {
                deferHide = true;
            }
        }
        
        /// <summary>
        /// Reads and writes go straight to the form, so InitializePad must have run first.
        /// </summary>
        public bool IsPermanentSignature
        {
            get
            {
                return form.IsPermanentSignature;
            }

            set
            {
                form.IsPermanentSignature = value;
            }            
        }
        
        #endregion
    }
}

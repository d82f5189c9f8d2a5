/*
 * Adapts the medical TWAIN scanner to a ScanShell device. It fixes the device selection, routes
 * the document wait to the inherited helper, and always reports itself as activated.
 */
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using System.Runtime.InteropServices.ComTypes;
using AxNETSCANWEXLib;


namespace cyviRix.Prm.AddIns
{
    /// <summary>
    /// ScanShell EX  scan interface
    /// </summary>
    internal class CSSNScanShellMedical : CSSNTwainInterfaceMedical
    {
        public CSSNScanShellMedical(string deviceName)
            : base(deviceName)
        { }

        protected override int SetScannerDevice()
        {
            // Uses the same fixed DefaultScanner value as the driver's license variant, not
            // deviceName.
            sLibEx.DefaultScanner = (short)14;
            return 1;
        }

        public override int Initialize(PrmForm parent, CSSNAddInData addInData)
        {
            int rv = base.Initialize(parent, addInData);
            return rv;
        }

        /// <summary>
        /// Wait for Document to be scanned.
        /// </summary>
        /// <returns>SUCCESS</returns> 
        public override int WaitForDocument()
        {
            return _waitForDocument();
        }

        /// <summary>
        /// Returns true without checking the device.
        /// </summary>
        public override bool Activated()
        { 
            return true;
        }
    }
}

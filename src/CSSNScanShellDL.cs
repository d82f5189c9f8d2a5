/*
 * Adapts the driver's license TWAIN scanner to a ScanShell device by fixing the device selection
 * and routing the document wait to the inherited helper.
 */
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using AxNETSCANWEXLib;


namespace cyviRix.Prm.AddIns
{
    /// <summary>
    /// ScanShell EX  scan interface
    /// </summary>
    internal class CSSNScanShellDL : CSSNTwainInterfaceDL
    {
        public CSSNScanShellDL(string deviceName)
            : base(deviceName)
        { }



        protected override int SetScannerDevice()
        {
            // Selects the device with a fixed DefaultScanner value of 14 instead of using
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
    }
}

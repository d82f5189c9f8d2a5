/*
 * Chooses the scanner implementation for a scan. It returns a ScanShell class when the device name
 * contains SCANSHELL in any case and TWAIN is not forced, and a TWAIN class otherwise, each in a
 * driver's license or medical variant chosen by the requesting add-in type.
 */
using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.AddIns
{
    internal class CSSNScannerFactory
    {
        public static CSSNTwainInterfaceBase CreateScanner(string deviceName, Type type, bool scanRemote, bool forceTwain)
        {
            CSSNTwainInterfaceBase returnValue = null;

            if (!forceTwain && deviceName.ToUpper().Contains(@"SCANSHELL"))
            {
                // Any add-in type other than CSSNDriverLicenseImport gets the medical variant.
                if (type == typeof(CSSNDriverLicenseImport))
                {
                    returnValue = new CSSNScanShellDL(deviceName);
                }
                else
                {
                    returnValue = new CSSNScanShellMedical(deviceName);
                }
            }
            else
            {
                if (type == typeof(CSSNDriverLicenseImport))
                {
                    returnValue = new CSSNTwainInterfaceDL(deviceName);
                }
                else
                {
                    returnValue = new CSSNTwainInterfaceMedical(deviceName);
                }
            }
                
            return returnValue;
        }
    }
}

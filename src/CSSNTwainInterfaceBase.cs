/*
 * Drives a TWAIN scanner through two scanner SDK libraries. Initialize creates the SDK objects,
 * binds the named device, and initializes the library and image objects. ScanDocument then checks
 * the scanner, waits for a document and scans side A to a file. ScannerIsValid may run a
 * calibration pass first, and AlignFrontImage and AlignBackImage rotate the saved side files in
 * place and reload them. Subclasses supply ReformatImages and the document parsing.
 */
using System;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using cyviRix.Prm.AddIns;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UtilityLibrary;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.InterfaceHub;
using cyviRix.Prm.Client.Data;
using System.Threading;
using cyviRix.Framework.Exceptions;
using NetScanW;
using NetScanWex;

namespace cyviRix.Prm.AddIns
{
    public abstract class CSSNTwainInterfaceBase : CSSNInterfaceBase
    {

        protected NetScanWex.SLibExClass sLibEx;

        protected NetScanW.SLibExClass sLib;
        protected NetScanW.CImageClass image;
        protected NetScanWex.CImageClass imageEx;

        /// <summary>
        /// Subclasses turn the scanned side files into the final images.
        /// </summary>
        public abstract void ReformatImages();

        public CSSNTwainInterfaceBase(string deviceName) : base(deviceName)
        {
        }

        /// <summary>
        /// Any non-negative result from IsActivated counts as activated.
        /// </summary>
        public virtual bool Activated()
        {
            var tw = new NetScanWex.CActivateSwClass();
            return tw.IsActivated() >= 0;
        }

        /// <summary>
        /// The SDK objects are created before SetScannerDevice because it configures sLibEx. A
        /// negative result from SetScannerDevice or InitLibrary skips the later steps and is
        /// returned as is.
        /// </summary>
        public override int Initialize(PrmForm parent, CSSNAddInData addInData)
        {
            base.Initialize(parent, addInData);
            int returnValue = -1;
            
            sLib = new NetScanW.SLibExClass();
            sLibEx = new NetScanWex.SLibExClass();
            image = new NetScanW.CImageClass();
            imageEx= new NetScanWex.CImageClass();

            returnValue = SetScannerDevice();
            if (returnValue >= 0)
            {

                returnValue = sLib.InitLibrary(CSSNCore.LicenseKey);
                // -13 is mapped to 1, like any non-negative code. -19 and other negative codes are
                // reported to the user and returned.
                if (returnValue == -13) returnValue = 1;
                else if (returnValue == -19) Message("Scaner " + deviceName + " is currently in use.  Please try again after the sanner has been released.");
                else if (returnValue < 0) Message("Cannot initialize scanner " + deviceName + ".  Error code: " + returnValue.ToString());
                else returnValue = 1;

                if (returnValue >= 0)
                {

                    // Duplex is copied from the base class flag only after the library
                    // initialized.
                    sLibEx.Duplex = this.duplexFlag;

                    image.InitLibrary(CSSNCore.LicenseKey);
                    // The result becomes 1 when activated and 0 otherwise, so an unactivated
                    // install returns 0.
                    returnValue = Activated() ? 1 : 0;

                    if (returnValue < 0)
                    {
                        Message("The CSSN SDK activateion key is missing or invalid.  Error code: " + returnValue.ToString());
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// UnInit runs only if Initialize created sLibEx; base cleanup follows.
        /// </summary>
        public override void Dispose()
        {
            if(sLibEx != null)
                sLibEx.UnInit();
            base.Dispose();
        }

        /// <summary>
        /// Returns true when the scanner is valid and needs no calibration, or when calibration
        /// succeeded. After a successful calibration the user is told to replace the calibration
        /// sheet with the document.
        /// </summary>
        public override Boolean ScannerIsValid()
        {
            bool returnValue = false;
            if (sLib.IsScannerValid != 1)
                Message("Scanner " + deviceName + " is not valid.  Please ensure scanner is not currently in use.");
            else if (sLib.IsNeedCalibration == 1)
            {
                int result = sLibEx.CalibrateScannerEx();
                returnValue = result == 1;
                if (returnValue)
                {
                    UpdateStatus("Calibrating scanner...");
                    MessageBox.Show("Please replace the calibration sheet with document to be scanned before continuing.");
                }
                else Message(deviceName + " cannot be used until it is calibrated for this machine.");
            }
            else returnValue = true;
            return returnValue;
        }

        public override int ScanDocument()
        {
            int returnValue = -1;
            if (this.ScannerIsValid())
            {
                // "autodetect" sets both dimensions to -1. Any other value, including an absent
                // property, uses the configured sizes.
                if (this.addInData.GetProperty("scanorientation").Equals("autodetect") == true)
                {
                    sLib.ScanHeight = -1;
                    sLib.ScanWidth = -1;
                }
                else
                {
                    sLib.ScanHeight = this.scanHorizontal;
                    sLib.ScanWidth = this.scanVertical;
                }
                sLib.Resolution = this.scanResolution;

                // The default WaitForDocument returns 1 at once; a result below zero skips the
                // scan.
                returnValue = WaitForDocument();
                if (returnValue >= 0)
                {
                    UpdateStatus("Scanning document...");
                    returnValue = sLib.ScanToFileEx(imageSideAFile);
                    // A result of -3 is returned without a message.
                    if (returnValue < 0 && returnValue != -3)
                        Message("Cannot scan document.  Error code: " + returnValue.ToString());
                }
            }
            return returnValue;
        }

        /// <summary>
        /// An override can call _waitForDocument to poll the tray instead.
        /// </summary>
        public virtual int WaitForDocument()
        {
            return 1;
        }

        protected Boolean PaperInScanner()
        {
            return sLib.PaperInTray == 1 ? true : false;
        }

        /// <summary>
        /// Polls every 250 ms for up to waitTime seconds while counting down in the status line.
        /// For example, waitTime 10 gives 1000*10/250 = 40 polls, and after poll 4 the text shows
        /// 10 - 4*250/1000 = 9. If no paper is seen, an OK/Cancel dialog decides: OK gives 1 and
        /// Cancel gives -1.
        /// </summary>
        protected int _waitForDocument()
        {
            int returnValue = -1;
            int totalSeconds = waitTime;
            int loopSeconds = 250;
            Boolean dialogPrompt = true;
            this.UpdateStatus("Please insert document " + totalSeconds.ToString() + " seconds...");
            for (int x = 1; x <= (1000 * totalSeconds / loopSeconds); x++)
            {
                if (PaperInScanner())
                {
                    returnValue = 1;
                    dialogPrompt = false;
                    break;
                }
                System.Threading.Thread.Sleep(loopSeconds);
                this.UpdateStatus("Please insert document " + (totalSeconds - (x * loopSeconds / 1000)).ToString() + " seconds...");
            }
            if (dialogPrompt)
            {
                this.UpdateStatus("Please insert document...");
                returnValue = MessageBox.Show("Please insert document into the scanner then press OK.", "Insert Document", MessageBoxButtons.OKCancel) == DialogResult.OK ? 1 : -1;
            }
            return returnValue;
        }

        /// <summary>
        /// UseFixedModel is set before SetTwainScanner binds the device by name. A negative result
        /// is reported and handed back to Initialize.
        /// </summary>
        protected override int SetScannerDevice()
        {
            int returnValue = -1;
            sLibEx.UseFixedModel = System.Convert.ToInt16("11");

            returnValue = sLibEx.SetTwainScanner(deviceName);
            if (returnValue < 0)
                Message("Cannot set scanner to device" + deviceName + ".  Error code: " + returnValue.ToString());

            return returnValue;
        }

        /// <summary>
        /// Rotates the side A file onto itself and reloads imageSideA only on a non-negative
        /// result, so a failed rotation leaves the previous bitmap.
        /// </summary>
        protected void AlignFrontImage(int angle)
        {
            int returnValue = image.RotateImage(imageSideAFile, angle, 0, imageSideAFile);
            if (returnValue >= 0)
                this.imageSideA = (Bitmap)GetImageFromFile(imageSideAFile);
        }

        protected void AlignBackImage(int angle)
        {
            int returnValue = image.RotateImage(imageSideBFile, angle, 0, imageSideBFile);
            if (returnValue >= 0)
                this.imageSideB = (Bitmap)GetImageFromFile(imageSideBFile);
        }

    }
}

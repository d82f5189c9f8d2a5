/*
 * Runs one card scan from start to filed attachments. Import checks the license, resolves the
 * scanner and attachment type from saved settings or a picker dialog, has CSSNScannerFactory build
 * a scanner, scans, and then shows a review form through OCRComplete. Rotate, swap and side events
 * from the review form are relayed to the viewer control held in a field. On acceptance, the
 * edited images are written back through the scanner and the attachment list is rebuilt. A static
 * counter, raised in the constructor and lowered in Dispose, makes Import refuse to run while
 * another instance exists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UtilityLibrary;
using cyviRix.Jalderia.AddIns;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

namespace cyviRix.Prm.AddIns
{
    public class CSSNScanner : IAddInAttachment, IAddInVisit, IAddInAppointment, IAddInPatient, IAddIn, IDisposable
    {
        protected PrmForm parentForm;
        protected Patient patient;
        protected ListAddIn addIn;
        protected string scannerStatusMessage;
        /// <summary>
        /// Counts live instances across this class and its subclasses. It rises on construction
        /// rather than on Import, so any two undisposed instances stop Import.
        /// </summary>
        static int cssnScannercount = 0;
        protected static log4net.ILog logger = cyviRix.Framework.Util.Logging.MyLogger;

        private CSSNControlScannerList scannerList;
        /// <summary>
        /// Viewer control of the current review form. The relay handlers below use it, so they only
        /// act while OCRComplete has a form open.
        /// </summary>
        private CSSNControlOCRImageViewer viewer;
        private bool autoScan;

        protected CSSNFormOCRImageDataMapping cssnFormOCRImageDataMapping;

        public CSSNScanner()
        {
            cssnScannercount++;
        }

        public bool Import(out IAddIn_AttachmentInfo[] attachmentInfos, ref Guid attachmentTypeUid, out bool includeInSummary, out Dictionary<string, object> structuredData)
        {
            int rv = -1;
            attachmentInfos = null;
            includeInSummary = false;
            structuredData = null;

            // The message names the other card type as the current scanner user, since this
            // instance is the extra one.
            if (cssnScannercount > 1)
            {
                //got multiple open scanner request
                MessageBox.Show("Scanner is currently in use for " + (this is CSSNDriverLicenseImport ? "Insurance Card" : "Driver's License") + ".  Please try again after the sanner has been released.");
                return false;
            }
            string scannerName = string.Empty;
            bool isCloud;
            bool forceTwain = false;

            // A failed license check ends Import before any dialog or device access.
            if (!PrmApplication.ApplicationContext.CurrentUser.ValidateLicense("CSSNMNT", parentForm, addIn.Name, "your reseller", false))
            {
                return false;
            }

            CSSNCore.LicenseKey = "CSSN_LICENSE_KEY";

            CSSNAddInData currentAddInData = null;
            structuredData = new Dictionary<string, object>();

            try
            {
                scannerList = new CSSNControlScannerList(addIn.AddInUid);
                // isCloud is true when the scan setting is "remote". The scanner name is stored
                // per workstation by appending Environment.MachineName to its key.
                isCloud = scannerList.GetProperty("scan").Equals("remote");
                string attachmenttype = scannerList.GetProperty("attachmenttypeuid");
                string machineScannerName = scannerList.GetProperty("scannername" + Environment.MachineName);
                autoScan = scannerList.GetProperty("autoscan").Equals("true");
                forceTwain = scannerList.GetProperty("forcetwain").Equals("true");
                currentAddInData = scannerList.AddInData;
                // Automatic scanning needs both a stored attachment type and a scanner name for
                // this machine; without either, the picker is shown even when autoscan is on.
                if (string.IsNullOrEmpty(attachmenttype) || string.IsNullOrEmpty(machineScannerName))
                {
                    autoScan = false;
                }

                if (autoScan)
                {
                    // new Guid throws on a malformed stored value, which the catch below reports
                    // before returning false.
                    scannerList.AttachmentTypeUid = new Guid(attachmenttype);
                    scannerName = machineScannerName;
                    scannerList.SaveConfigData();
                }
                else
                {

                    // The picker starts from the caller's attachment type. The chosen type
                    // replaces the ref value only when it is not empty, and both the type and this
                    // machine's scanner name are saved so a later autoscan run can skip the
                    // dialog.
                    using (FormEdit formEdit = new FormEdit("CSSN Scanner List", Guid.Empty, scannerList))
                    {
                        
                        scannerList.AttachmentTypeUid = attachmentTypeUid;
                        ((PrmButton)formEdit.AcceptButton).Enabled = true;

                        if (formEdit.ShowDialog(parentForm) != DialogResult.OK)
                        {
                            return false;
                        }

                        if (scannerList.AttachmentTypeUid != Guid.Empty)
                        {
                            attachmentTypeUid = scannerList.AttachmentTypeUid;
                        }

                        scannerName = scannerList.ScannerName;
                        scannerList.AddInData.SetProperty("attachmenttypeuid", scannerList.AttachmentTypeUid.ToString());
                        scannerList.AddInData.SetProperty("scannername" + Environment.MachineName, scannerName);
                        scannerList.SaveConfigData();
                        // Re-read after the dialog so this scan uses the value now held in the
                        // configuration.
                        forceTwain = scannerList.GetProperty("forcetwain").Equals("true");
                        currentAddInData = scannerList.AddInData;
                    } 
                }

                scannerList.Dispose();
            }
            catch (Exception x)
            {
                // Any configuration or dialog failure is shown to the user and ends Import with
                // false.
                ExceptionUI.DisplayException(x);
                return false;
            }

            List<IAddIn_AttachmentInfo> listAttachments = new List<IAddIn_AttachmentInfo>();
            // This one attachment record is used for the scanned card, and OCRComplete receives it
            // again to refill it.
            IAddIn_AttachmentInfo attachmentInfo = new IAddIn_AttachmentInfo();

            // The factory picks the implementation from the scanner name, the concrete add-in type
            // and forcetwain. The using block disposes it once filing is done.
            using (CSSNTwainInterfaceBase cssnTwainInterface =
              CSSNScannerFactory.CreateScanner(scannerName, this.GetType(), isCloud, forceTwain))
            {
                // Scanning only starts if Initialize returns a non-negative code.
                rv = cssnTwainInterface.Initialize(
                            parentForm,
                            currentAddInData);

                if (rv >= 0)
                {
                    rv = cssnTwainInterface.ScanDocument(out structuredData);
                }

                if (rv >= 0)
                {
                    parentForm?.SetStatusText("Scan complete");

                    Image imageLeft;
                    Image imageRight;
                    // A copy of the scan results is kept because structuredData is passed by ref
                    // to OCRComplete and may be replaced there by the reviewed data.
                    Dictionary<string, object> attachmentData = new Dictionary<string, object>(structuredData);

                    //add attachments
                    if (attachmentData.ContainsKey("AttachmentFile"))
                    {
                        string filepath = (string)attachmentData["AttachmentFile"];
                        AcquisitionDevicesUtil.StreamFile(filepath, ref attachmentInfo, true);
                        attachmentInfo.filename = (this is CSSNDriverLicenseImport ? "Driver License.jpg" : "Insurance Card.jpg");
                        attachmentInfo.contentType = ".jpg";
                        listAttachments.Add(attachmentInfo);
                    }

                    if (OCRComplete(listAttachments, ref structuredData, cssnTwainInterface,
                                     attachmentInfo, attachmentData, out imageLeft, out imageRight))
                    {
                        rv = 1;

                        // Attachments are only returned after the review was accepted.
                        attachmentInfos = listAttachments.ToArray();

                        // A configured attachment type on the add-in overrides the one chosen in
                        // the picker.
                        if (addIn != null && addIn.AttachmentTypeUid != Guid.Empty)
                        {
                            attachmentTypeUid = addIn.AttachmentTypeUid;
                        }

                        parentForm?.SetStatusText("");
                    }
                    else
                    {
                        // A cancelled review returns no attachments, so Import returns false.
                        rv = -1;
                    }
                }
            }

            return rv >= 0;
        }


        #region IAddInAttachment Members

        public void Display(ref IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        private void AddAttachment(Dictionary<string, object> structuredData, string propertyName, ref IAddIn_AttachmentInfo attachmentInfo, ref List<IAddIn_AttachmentInfo> listAttachments)
        {
            if (structuredData.ContainsKey(propertyName))
            {
                string filepath = (string)structuredData[propertyName];
                AcquisitionDevicesUtil.StreamFile(filepath, ref attachmentInfo, true);
                attachmentInfo.filename = (this is CSSNDriverLicenseImport ? "Driver License.jpg" : "Insurance Card.jpg");
                attachmentInfo.contentType = ".jpg";
                listAttachments.Add(attachmentInfo);
            }
        }

        #region IAddIn Members
        /// <summary>
        /// Accepts either a form or a user control as parent and resolves the owning form; any
        /// other window leaves parentForm null.
        /// </summary>
        public void Init(ListAddIn addIn, IWin32Window parent)
        {
            parentForm = parent as PrmForm;

            if (parentForm == null && parent is PrmUserControl)
            {
                parentForm = ((PrmUserControl)(parent)).ParentForm;
            }

            this.addIn = addIn;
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

        /// <summary>
        /// The getter always returns null. Setting an appointment, like setting a visit below, only
        /// takes over its patient, and a null value is ignored.
        /// </summary>
        public Appointment Appointment
        {
            get
            {
                return null;
            }
            set
            {
                if (value != null)
                {
                    patient = value.Patient;
                }
            }
        }

        #endregion

        #region IAddInVisit Members

        public Visit Visit
        {
            get
            {
                return null;
            }
            set
            {
                if (value != null)
                {
                    patient = value.Patient;
                }
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Frees this instance's place in the shared counter so a later Import can run, and clears
        /// the status text.
        /// </summary>
        public void Dispose()
        {
            parentForm?.SetStatusText("");
            cssnScannercount--;
        }

        #endregion

        /// <summary>
        /// Shows the review form and returns true only when it closes with something other than
        /// Cancel. The data control is the driver's license or insurance one, chosen by add-in
        /// type. On acceptance the method collects the reviewed images and data, adds a patient
        /// photo attachment when one was chosen, and refreshes the scanned card attachment.
        /// </summary>
        protected virtual bool OCRComplete(List<IAddIn_AttachmentInfo> listAttachments,
                                           ref Dictionary<string, object> structuredData,
                                           CSSNTwainInterfaceBase cssnTwainInterface,
                                           IAddIn_AttachmentInfo passattachmentInfo,
                                           Dictionary<string, object> attachmentData,
                                           out Image imageLeft,
                                           out Image imageRight)
        {
            bool result = false;
            // imageonly comes from the configuration and goes both to the form and, as a flag
            // entry, into the structured data.
            bool imageonly = scannerList.GetProperty("imageonly").Equals("true");
            imageLeft = null;
            imageRight = null;
            
            Type oType; 
			if (this is CSSNDriverLicenseImport)
            {
                oType = typeof(CSSNControlDriverLicenseOCR);
            }
            else
            {
                oType = typeof(CSSNControlInsuranceOCR);
            }

            cssnFormOCRImageDataMapping = new CSSNFormOCRImageDataMapping(typeof(CSSNControlOCRImageViewer),
                                                                            oType,
                                                                            imageonly); 
            
            try
            {
                // Handlers are attached before the dialog opens and removed after it closes, so
                // the viewer only receives relayed commands from this form.
                cssnFormOCRImageDataMapping.SideChanged += new EventHandler<CSSNFormOCRImageDataMapping.ImageSideEventArgs>(formOCRImageDataMapping_SideChanged);
                cssnFormOCRImageDataMapping.RotateLeft += new EventHandler(CSSNFormOCRImageDataMapping_RotateLeft);
                cssnFormOCRImageDataMapping.RotateRight += new EventHandler(CSSNFormOCRImageDataMapping_RotateRight);
                cssnFormOCRImageDataMapping.SwapImages += new EventHandler(CSSNFormOCRImageDataMapping_SwapImages);
                cssnFormOCRImageDataMapping.Rotate180 += new EventHandler<CSSNFormOCRImageDataMapping.ImageSideEventArgs>(CSSNFormOCRImageDataMapping_Rotate180);
                cssnFormOCRImageDataMapping.Rotate90 += new EventHandler<CSSNFormOCRImageDataMapping.ImageSideEventArgs>(CSSNFormOCRImageDataMapping_Rotate90);

                viewer = (CSSNControlOCRImageViewer)cssnFormOCRImageDataMapping.Control;
                viewer.NewCroppedImage += new EventHandler<PhotoEventArgs>(viewer_NewCroppedImage);
                if (imageonly)
                {
                    structuredData.Add("imageonly", 1);
                }

                // The form works on this dictionary, and after OK the possibly edited dictionary
                // is read back from it.
                cssnFormOCRImageDataMapping.StructuredData = structuredData;
                Int16 dpi = Convert.ToInt16(scannerList.GetProperty("dpi"));
                viewer.Init(cssnTwainInterface.ImageSideA, cssnTwainInterface.ImageSideB, imageonly, dpi);


                if (cssnFormOCRImageDataMapping.ShowDialog(parentForm) == DialogResult.Cancel)
                {
                    cssnFormOCRImageDataMapping.Dispose();
                }
                else
                {
                    // The images are read after the user's rotations, swaps and crops in the
                    // viewer.
                    viewer.GetImages(out imageLeft, out imageRight);
                    structuredData = cssnFormOCRImageDataMapping.StructuredData;
                    // A photo attachment is added only for driver's license imports whose data
                    // contains PhotoIndex. Its buffer comes from the photo control's image
                    // context, and a JPEG thumbnail is made from its image.
                    if (this is CSSNDriverLicenseImport && structuredData.ContainsKey("PhotoIndex"))
                    {
                        IAddIn_AttachmentInfo attachmentInfo = new IAddIn_AttachmentInfo();
                        attachmentInfo.filename = "patient photo.jpg";
                        attachmentInfo.contentType = ".jpg";
                        attachmentInfo.buffer = ((CSSNControlDriverLicenseOCR)cssnFormOCRImageDataMapping.OCRDataControl).InkPhoto.ImageContext; 
                        using (MemoryStream ms = new MemoryStream())
                        {
                            using (Image img = Uty.CreateThumbnail(((CSSNControlDriverLicenseOCR)cssnFormOCRImageDataMapping.OCRDataControl).InkPhoto.image))
                            {
                                img.Save(ms, ImageFormat.Jpeg);
                                attachmentInfo.thumbnailBuffer = ms.GetBuffer();
                                attachmentInfo.thumbnailContentType = "jpg";
                                listAttachments.Add(attachmentInfo);
                            }
                        }
                    }

                    result = true;

                    // When the viewer returns images, they replace the scanner's sides and the
                    // combined image and file are rebuilt. The first attachment is then
                    // re-streamed from the AttachmentFile path so it carries the file's current
                    // contents.
                    if (imageLeft != null)
                    {
                        cssnTwainInterface.SetImages(imageLeft, imageRight);
                        cssnTwainInterface.JoinImages();

                        if (attachmentData.ContainsKey("AttachmentFile"))
                        {
                            // Index 0 holds the scanned card added in Import; any photo was
                            // appended after it.
                            listAttachments.RemoveAt(0);
                            string filepath = (string)attachmentData["AttachmentFile"];
                            AcquisitionDevicesUtil.StreamFile(filepath, ref passattachmentInfo, true);
                            passattachmentInfo.filename = (this is CSSNDriverLicenseImport ? "Driver License.jpg" : "Insurance Card.jpg");
                            passattachmentInfo.contentType = ".jpg";
                            listAttachments.Insert(0, passattachmentInfo);
                        }
                    }
                }

                cssnFormOCRImageDataMapping.SideChanged -= new EventHandler<CSSNFormOCRImageDataMapping.ImageSideEventArgs>(formOCRImageDataMapping_SideChanged);
                cssnFormOCRImageDataMapping.RotateLeft -= new EventHandler(CSSNFormOCRImageDataMapping_RotateLeft);
                cssnFormOCRImageDataMapping.RotateRight -= new EventHandler(CSSNFormOCRImageDataMapping_RotateRight);
                cssnFormOCRImageDataMapping.SwapImages -= new EventHandler(CSSNFormOCRImageDataMapping_SwapImages);
                cssnFormOCRImageDataMapping.Rotate180 -= new EventHandler<CSSNFormOCRImageDataMapping.ImageSideEventArgs>(CSSNFormOCRImageDataMapping_Rotate180);
                cssnFormOCRImageDataMapping.Rotate90 -= new EventHandler<CSSNFormOCRImageDataMapping.ImageSideEventArgs>(CSSNFormOCRImageDataMapping_Rotate90);
            }
            finally
            {
                // The form is disposed here on every path, including when an exception escapes.
                if (cssnFormOCRImageDataMapping != null)
                {
                    cssnFormOCRImageDataMapping.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// The cropped region from the viewer becomes the photo on the data control; the cast
        /// requires the driver's license data control.
        /// </summary>
        private void viewer_NewCroppedImage(object sender, PhotoEventArgs e)
        {
            ((CSSNControlDriverLicenseOCR) cssnFormOCRImageDataMapping.OCRDataControl).SetPhotoImage(e.Image);
        }



        /// <summary>
        /// Keeps the viewer's selected thumbnail in step with the side chosen in the form.
        /// </summary>
        private void formOCRImageDataMapping_SideChanged(object sender, CSSNFormOCRImageDataMapping.ImageSideEventArgs e)
        {
            CSSNFormOCRImageDataMapping ctrl = (CSSNFormOCRImageDataMapping)sender;

            ((CSSNControlOCRImageViewer)(ctrl.Control)).SelectThumbnail(e.Side);
        }

        /// <summary>
        /// The rotate and swap handlers only forward to the viewer stored by OCRComplete.
        /// </summary>
        private void CSSNFormOCRImageDataMapping_RotateLeft(object sender, EventArgs e)
        {
            viewer.RotateImageLeft();
        }

        private void CSSNFormOCRImageDataMapping_RotateRight(object sender, EventArgs e)
        {
            viewer.RotateImageRight();

        }

        private void CSSNFormOCRImageDataMapping_SwapImages(object sender, EventArgs e)
        {
            viewer.SwapImages();
        }

        void CSSNFormOCRImageDataMapping_Rotate180(object sender, CSSNFormOCRImageDataMapping.ImageSideEventArgs e)
        {
            // The 180 and 90 degree rotations pass the side named in the event, unlike the left
            // and right rotations.
            viewer.RotateImage180(e.Side);
        }

        void CSSNFormOCRImageDataMapping_Rotate90(object sender, CSSNFormOCRImageDataMapping.ImageSideEventArgs e)
        {
            viewer.RotateImage90(e.Side);
        }

    }
}

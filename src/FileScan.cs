/*
 * Adds scanned pages as attachments through the TWAIN library. Import shows FormScan to get the
 * device, format and file name, and opens a DeviceManager through OpenDeviceManager.
 * GetAttachmentInfoList then finds the chosen device with FindDevice and acquires pages until the
 * scanner reports the scan is finished. Non-PDF formats yield one attachment per page, while PDF
 * pages are gathered into one attachment with a JPEG thumbnail of the first page. The parent
 * window given to Init owns the dialogs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.BusinessObject;
using Vintasoft.Twain;
using System.IO;
using cyviRix.Prm.Client.UtilityLibrary;
using Vintasoft.Twain.ImageEncoders;

namespace cyviRix.Prm.AddIns
{
    public class FileScan : IAddInAttachment, IAddInVisit, IAddInAppointment, IAddInPatient, IDisposable
    {
        #region - Protected Members -
        /// <summary>
        /// Owner window for the scan dialog; null until Init is called.
        /// </summary>
        IWin32Window _parent;
        #endregion

        #region - Construction/Destruction -
        public FileScan()
        {
            Vintasoft.Twain.TwainGlobalSettings settings = new TwainGlobalSettings();
            // The TWAIN library is registered each time an instance is created, before any
            // DeviceManager is used.
            settings.Register("YOUR_TWAIN_LICENSE_USER", "YOUR_TWAIN_LICENSE_EMAIL", "YOUR_TWAIN_REGISTRATION_CODE");
        }
        #endregion

        #region - Public Methods -
        /// <summary>
        /// Returns false with attachmentInfos left null when the dialog is not confirmed or when no
        /// device manager or device is found. attachmentTypeUid is changed as soon as the dialog
        /// returns OK, even if scanning then stops.
        /// </summary>
        public virtual bool Import(out IAddIn_AttachmentInfo[] attachmentInfos, ref Guid attachmentTypeUid, out bool includeInSummary, out Dictionary<string, object> structuredData)
        {
            attachmentInfos = null;
            includeInSummary = false;
            structuredData = null;

            using (FormScan formScan = new FormScan())
            {                
                if (formScan.ShowDialog(_parent) != System.Windows.Forms.DialogResult.OK) return false;
                attachmentTypeUid = formScan.AttachmentTypeUid;
                
                using (DeviceManager deviceManager = new DeviceManager())
                {
                    if (!OpenDeviceManager(deviceManager))
                    {
                        return false;
                    }

                    if (deviceManager.Devices.Count == 0)
                    {
                        MessageBox.Show("Devices are not found.");
                        return false;
                    }

                    attachmentInfos = GetAttachmentInfoList(deviceManager, formScan);
                }
            }
            return true;
        }

        /// <summary>
        /// Tries the manager with its current setting, then with TWAIN 2 compatibility forced on,
        /// then forced off, and opens the first one that reports TWAIN as available. When none
        /// does, the user is told and false is returned without opening anything.
        /// </summary>
        private static bool OpenDeviceManager(DeviceManager deviceManager)
        {
            if (deviceManager.IsTwainAvailable)
            {
                deviceManager.Open();
                return true;
            }

            deviceManager.IsTwain2Compatible = true;
            if (deviceManager.IsTwainAvailable) 
            { 
                deviceManager.Open(); 
                return true; 
            }
            
            deviceManager.IsTwain2Compatible = false;
            if (deviceManager.IsTwainAvailable) 
            { 
                deviceManager.Open(); 
                return true; 
            }

            MessageBox.Show("TWAIN device manager is not found."); 
            return false;
        }

        /// <summary>
        /// Loops on AcquireModal until ScanFinished, so one modal session can yield several pages.
        /// The other states are handled inside the loop.
        /// </summary>
        private IAddIn_AttachmentInfo[] GetAttachmentInfoList(DeviceManager deviceManager, FormScan settings)
        {
            using (Device device = FindDevice(deviceManager, settings))
            {
                List<IAddIn_AttachmentInfo> attachmentInfoList = new List<IAddIn_AttachmentInfo>();
                AcquireModalState result;
                MemoryStream pdfms = null;
                MemoryStream jpegms = null;
                int pdfCount = 0;

                try
                {
                    // The format is resolved once before the loop, so the PDF test below sees the
                    // same encoder type for every page.
                    TwainImageEncoderSettings fileFormat = GetImageFileFormat(settings.ImageFormat);
                    do
                    {
                        result = device.AcquireModal();
                        switch (result)
                        {
                            case AcquireModalState.ImageAcquired:
                                if (fileFormat is TwainPdfEncoderSettings)
                                {
                                    if (pdfms == null)
                                    {
                                        // The first PDF page creates the stream, and a JPEG copy
                                        // of that same page is kept for the thumbnail.
                                        pdfms = device.AcquiredImage.GetAsStream(fileFormat);
                                        jpegms = device.AcquiredImage.GetAsStream(new TwainJpegEncoderSettings());
                                        device.AcquiredImage.Dispose();
                                        pdfCount++;
                                    }
                                    else
                                    {
                                        // Later pages are appended to the existing PDF stream, so
                                        // three scanned pages give one attachment with three
                                        // pages.
                                        device.AcquiredImage.SaveToStream(pdfms, fileFormat);
                                        device.AcquiredImage.Dispose();
                                        pdfCount++;
                                    }
                                }
                                else
                                {
                                    // Each non-PDF page becomes its own attachment sharing
                                    // settings.Filename, with the format text, e.g. "png", as its
                                    // content type.
                                    fileFormat = GetImageFileFormat(settings.ImageFormat);
                                    using (MemoryStream ms = device.AcquiredImage.GetAsStream(fileFormat))
                                    {
                                        IAddIn_AttachmentInfo attachmentInfo = new IAddIn_AttachmentInfo() { buffer = ms.ToArray(), filename = settings.Filename, contentType = settings.ImageFormat };
                                        attachmentInfoList.Add(attachmentInfo);
                                        device.AcquiredImage.Dispose();
                                    }
                                }
                                break;
                            case AcquireModalState.ImageAcquiringFailed:
                                // A failed page is reported and the loop continues, since only
                                // ScanFinished ends it.
                                MessageBox.Show(string.Format("Scan failed: {0}", device.ErrorString));
                                break;
                        }
                    }
                    while (result != AcquireModalState.ScanFinished);

                    // The PDF attachment is built only after scanning ends, because pages keep
                    // being appended until then.
                    if (pdfms != null)
                    {
                        IAddIn_AttachmentInfo attachmentInfo = new IAddIn_AttachmentInfo() { buffer = pdfms.ToArray(), filename = settings.Filename, contentType = settings.ImageFormat };
                        if (jpegms != null)
                        {
                            attachmentInfo.thumbnailContentType = ".jpg";
                            attachmentInfo.thumbnailBuffer = Uty.ImageToJpgBytes(Uty.CreateThumbnail(jpegms.GetBuffer()), true);
                        }
                        attachmentInfoList.Add(attachmentInfo);
                    }
                }
                finally
                {
                    // Both streams are disposed even when acquisition throws; the PDF bytes were
                    // already copied by ToArray.
                    if (jpegms != null)
                        jpegms.Dispose();
                    
                    if (pdfms != null)
                        pdfms.Dispose();
                }

                device.Close();
                deviceManager.Close();
                return attachmentInfoList.ToArray();
            }
        }

        /// <summary>
        /// Compares settings.TwainDevice with product names exactly and case-sensitively, and
        /// throws when nothing matches. A default scan hides the device's own UI and disables the
        /// device after acquiring. Otherwise the UI is shown and the device stays enabled.
        /// </summary>
        private static Device FindDevice(DeviceManager deviceManager, FormScan settings)
        {
            foreach (Device device in deviceManager.Devices)
            {
                if (device.Info.ProductName.Equals(settings.TwainDevice))
                {
                    device.ShowUI = !settings.DefaultScan;
                    device.ShowIndicators = true;
                    device.DisableAfterAcquire = !device.ShowUI;
                    device.CloseAfterModalAcquire = true;
                    return device;
                }
            }

            throw new Exception(string.Format("Device {0} not found.", settings.TwainDevice));
        }

        /// <summary>
        /// Case-insensitive, so "TIF" and "tiff" both give TIFF; any unlisted text, e.g. "jpeg",
        /// falls back to JPEG. A null format throws on ToLower.
        /// </summary>
        private TwainImageEncoderSettings GetImageFileFormat(string format)
        {
            switch (format.ToLower())
            {
                case "bmp": return new TwainBmpEncoderSettings();
                case "gif": return new TwainGifEncoderSettings();
                case "pdf": return new TwainPdfEncoderSettings();
                case "png": return new TwainPngEncoderSettings();
                case "tif":
                case "tiff": return new TwainTiffEncoderSettings();
                default: return new TwainJpegEncoderSettings();
            }
        }

        public void Display(ref IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified)
        {
            // Viewing is not offered, so any call throws.
            throw new NotSupportedException("The Display method has not been implemented for " + this.GetType());
        }

        public void Init(ListAddIn addIn, IWin32Window parent)
        {
            _parent = parent;
        }
        #endregion

        #region - Public Properties -
        /// <summary>
        /// This and the next two properties satisfy the host interfaces only: the getters return
        /// null and the setters ignore the value.
        /// </summary>
        public Patient Patient
        {
            get { return null; }
            set { }
        }

        public Appointment Appointment
        {
            get { return null; }
            set { }
        }

        public Visit Visit
        {
            get { return null; }
            set { }
        }
        #endregion
        
        #region - IDisposable Members -
        public void Dispose()
        {
        }
        #endregion
    }
}

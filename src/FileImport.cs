using System;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Xml;

using Neo.Core;
using Neo.Manager.Language;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.Interfaces;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UtilityLibrary;
using cyviRix.Prm.Client.UI.BaseControls;
using System.Collections.Generic;
using cyviRix.Framework.Xml;

namespace cyviRix.Prm.AddIns {
	public class FileImport : IAddInAttachment, IAddInVisit, IAddInAppointment, IAddInPatient {

		public FileImport() {
		}

		private IWin32Window parent;

		/// <summary>
		/// To import a file from another directory to be attached
		/// with an appointment or a patient or a visit.
		/// </summary>
		/// <param name="attachmentInfos">
		/// class IAddIn_AttachmentInfo for file information
		/// </param>
		/// <param name="attachmentTypeUid">
		/// Attachment Type Uid.  The implementor may modify the content of this parameter.
		/// </param>
		/// <param name="includeInSummary">
		/// To condfirm that the attached file is to be included in the patient summary.  The
		/// implementor may modify the content of this parameter.
        /// </param>
        /// <param name="structuredData">
        /// Currently not used.  Always returns null.
        /// </param>
		/// <returns>
		/// True is successsed, otherwise false.
		/// </returns>
		public bool Import(out IAddIn_AttachmentInfo[] attachmentInfos, ref Guid attachmentTypeUid, out bool includeInSummary, out Dictionary<string, object> structuredData) {
			attachmentInfos = null;
			attachmentTypeUid = Guid.Empty;
			includeInSummary = false;
            structuredData = null;

            // Get the maximum import attachment size.  Default to 20 MB if MaxImportDocumentSize is not an integer.
            XmlElement xmlSettings = PrmApplication.ApplicationContext.CurrentUser.GetElement("practicesettings/MaxImportDocumentSize", false);
            int maxSizeMB = XmlUtil.GetElementValue(xmlSettings, 20);

            using (PrmOpenFileDialog ofd = new PrmOpenFileDialog()) {
                ofd.Title = "Attach a file";
                ofd.Filter = "All image files(*.bmp;*.gif;*.jpg;*.jpeg;*.tif;*.tiff;*.png;*.ico;*.emf;*.wmf)|*.bmp;*.gif;*.jpg;*.jpeg;*.tif;*.tiff;*.png;*.ico;*.emf;*.wmf" +
                        "|Tiff files(*.tif;*.tiff)|*.tif;*.tiff" +
                        "|Bitmap files (*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.ico)|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.ico" +
                        "|Metafiles(*.emf,*.wmf)|*.emf;*.wmf" +
                        "|Documents(*.doc, *.docx, *.txt)|*.doc;*.docx;*.txt" +
                        "|Video(*.avi,*.mpg)|*.avi;*.mpg" +
                        "|All files(*.*)|*.*";
                ofd.FilterIndex = 1;
                ofd.RestoreDirectory = true;
                ofd.Multiselect = true;

                if (ofd.ShowDialog(parent) == DialogResult.OK) {
                    ArrayList attachmentArrayList = new ArrayList();
                    foreach (string path in ofd.FileNames) {
                        DialogResult retryCancel = DialogResult.Retry;
                        while (retryCancel == DialogResult.Retry) {  // Retry
                            try {
                                // Open the File.
                                using (FileStream fileStream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
                                    if (fileStream != null) {
                                        // Checke the file size!
                                        if (fileStream.Length > maxSizeMB * 1000000) {
                                            string msg = "Error importing files: The file \"" + path + "\" is larger than the maximum allowed file size.  The \"Max Import Attachment Size\" setting is located in Tools> Configure Practice Settings> System.";
                                            MessageBox.Show(parent, msg, "Document Not Imported", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                            retryCancel = DialogResult.OK;
                                            continue;
                                        }

                                        // Create a file stream to read in the docs.
                                        IAddIn_AttachmentInfo attachmentInfo = new IAddIn_AttachmentInfo();
                                        attachmentInfo.filename = Path.GetFileNameWithoutExtension(path);
                                        attachmentInfo.contentType = Path.GetExtension(path);

                                        attachmentInfo.buffer = new byte[fileStream.Length];
                                        fileStream.Read(attachmentInfo.buffer, 0, (int)fileStream.Length);

                                        // Create a thumbnail if possible.
                                        try {
                                            attachmentInfo.thumbnailBuffer = Uty.ImageToJpgBytes(Uty.CreateThumbnail(attachmentInfo.buffer), true);
                                            if (attachmentInfo.thumbnailBuffer.Length > 0) {
                                                attachmentInfo.thumbnailContentType = ".jpg";
                                            }
                                        } catch { }  // We don't care if this fails.

                                        attachmentArrayList.Add(attachmentInfo);
                                        retryCancel = DialogResult.OK;  // If the file was imported successfully, don't retry.
                                    }
                                }
                            } catch (Exception exception) {
                                if (parent != null) {
                                    retryCancel = MessageBox.Show(parent, exception.Message, "Importing Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                } else {
                                    retryCancel = MessageBox.Show(exception.Message, "Importing Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                }
                                if (retryCancel == DialogResult.Cancel) {
                                    break;  // Break out of while loop.
                                }
                            }
                        }  // End While
                    }
                    attachmentInfos = (IAddIn_AttachmentInfo[])attachmentArrayList.ToArray(typeof(IAddIn_AttachmentInfo));
                    return true;
                }
            }
            return false;
		}

		/// <remarks>
		/// readOnly is currently not used in this implementation. IAddInAttachment.readOnly
		/// will always be false.
		/// </remarks>
		public void Display(ref IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified) {
			throw new NotImplementedException("The Display method has not been implemented for " + GetType().ToString());
		}

		/// <remarks>
		/// The implementor may dereference non-managed objects.
		/// </remarks>
		public void Dispose() {
		}
		public Visit Visit {
			get { return null; }
			set { }
		}
		public Patient Patient {
			get { return null; }
			set { }
		}
		public void Init(ListAddIn addIn, IWin32Window parent) {
			this.parent = parent;
		}

		public Appointment Appointment {
			get { return null; }
			set { }
		}
	}
}

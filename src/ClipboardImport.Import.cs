using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;

using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UtilityLibrary;

namespace cyviRix.Prm.AddIns
{
    public partial class ClipboardImport
    {
        #region IAddInAttachment Members

        /// <summary>
        /// Attaches what is on the clipboard: each copied file, else the copied image (as PNG, with a
        /// JPEG thumbnail), else the copied text.
        /// </summary>
        /// <returns>False when the clipboard holds none of these.</returns>
        public bool Import(out IAddIn_AttachmentInfo[] attachmentInfos, ref Guid attachmentTypeUid, out bool includeInSummary, out Dictionary<string, object> structuredData)
        {
            attachmentInfos = null;
            includeInSummary = false;
            structuredData = null;

            ArrayList attachmentArrayList = new ArrayList();
            if (Clipboard.ContainsFileDropList())
            {
                StringCollection paths = Clipboard.GetFileDropList();
                foreach (string path in paths)
                {
                    try
                    {
                        attachmentArrayList.Add(CreateAttachment(Path.GetFileNameWithoutExtension(path), Path.GetExtension(path), File.ReadAllBytes(path)));
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show(parent, exception.Message, "Importing Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            else if (Clipboard.ContainsData("PNG") || Clipboard.ContainsImage())
            {
                // Programs that copy an image usually offer it as PNG too; that copy is taken first.
                byte[] png = null;
                Stream pngStream = Clipboard.GetData("PNG") as Stream;
                if (pngStream != null)
                {
                    using (MemoryStream stream = new MemoryStream())
                    {
                        pngStream.CopyTo(stream);
                        png = stream.ToArray();
                    }
                }
                else
                {
                    using (Image image = Clipboard.GetImage())
                    using (MemoryStream stream = new MemoryStream())
                    {
                        if (image != null)
                        {
                            image.Save(stream, ImageFormat.Png);
                            png = stream.ToArray();
                        }
                    }
                }
                if (png != null)
                {
                    attachmentArrayList.Add(CreateAttachment("Clipboard Image", ".png", png));
                }
            }
            else if (Clipboard.ContainsText())
            {
                attachmentArrayList.Add(CreateAttachment("Clipboard Text", ".txt", Encoding.UTF8.GetBytes(Clipboard.GetText())));
            }

            if (attachmentArrayList.Count == 0)
            {
                return false;
            }
            attachmentInfos = (IAddIn_AttachmentInfo[])attachmentArrayList.ToArray(typeof(IAddIn_AttachmentInfo));
            return true;
        }

        private static IAddIn_AttachmentInfo CreateAttachment(string filename, string contentType, byte[] buffer)
        {
            IAddIn_AttachmentInfo attachmentInfo = new IAddIn_AttachmentInfo();
            attachmentInfo.filename = filename;
            attachmentInfo.contentType = contentType;
            attachmentInfo.buffer = buffer;

            // Create a thumbnail if the data is an image.
            try
            {
                attachmentInfo.thumbnailBuffer = Uty.ImageToJpgBytes(Uty.CreateThumbnail(buffer), true);
                if (attachmentInfo.thumbnailBuffer.Length > 0)
                {
                    attachmentInfo.thumbnailContentType = ".jpg";
                }
            }
            catch { }  // Not an image.
            return attachmentInfo;
        }

        public void Display(ref IAddIn_AttachmentInfo attachmentInfo, bool readOnly, out bool modified)
        {
            throw new NotImplementedException("The Display method has not been implemented for " + GetType().ToString());
        }

        #endregion
    }
}

using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data.Interfaces;
using cyviRix.Prm.Client.Interfaces;

namespace cyviRix.Prm.AddIns
{
	/// <summary>
	/// Helpers for reading acquired files and images into attachments.
	/// </summary>
	internal class AcquisitionDevicesUtil
	{
		public static void StreamFile(string filename,ref IAddIn_AttachmentInfo attachmentInfo,bool deleteFile)
		{
			// open the file and read it into the buffer
			using (FileStream fileStream = new FileStream(filename,FileMode.Open,FileAccess.Read))
			{
				int iFileLength = (int)fileStream.Length;

				attachmentInfo.buffer = new byte[iFileLength];
				attachmentInfo.filename = filename;
  
				fileStream.Read(attachmentInfo.buffer,0,iFileLength);
				fileStream.Close();

				// remove the file if desired
				if(deleteFile)
				{
					// delete the file
					FileInfo fileInfo = new FileInfo(filename);
					fileInfo.Delete();
				}
			}
		}

		public static byte[] StreamImage(Bitmap bitmap)
		{
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
			{
				bitmap.Save(ms, ImageFormat.Jpeg);
				return ms.GetBuffer();
			}
		}

	}
}

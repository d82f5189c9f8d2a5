// Stand-in for the EHR client's utility library (cyviRix.Prm.Client.UtilityLibrary.Uty) and XML
// helpers (cyviRix.Framework.Xml.XmlUtil): thumbnails, JPEG bytes, element values.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;

namespace cyviRix.Prm.Client.UtilityLibrary {
	public static partial class Uty {
		const int ThumbnailSize = 96;

		public static bool IsStringEmpty(string value) { return string.IsNullOrEmpty(value) || value.Trim().Length == 0; }

		/// <summary>A thumbnail of an image file's bytes; throws when the bytes are not an image.</summary>
		public static Image CreateThumbnail(byte[] buffer) {
			using (MemoryStream stream = new MemoryStream(buffer))
			using (Image image = Image.FromStream(stream)) return CreateThumbnail(image);
		}

		/// <summary>A copy of the image scaled to fit a 96-pixel square, keeping its proportions.</summary>
		public static Image CreateThumbnail(Image image) {
			double scale = Math.Min((double)ThumbnailSize / image.Width, (double)ThumbnailSize / image.Height);
			if (scale > 1) scale = 1;
			Bitmap thumbnail = new Bitmap(Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
			using (Graphics g = Graphics.FromImage(thumbnail)) {
				g.Clear(Color.White);
				g.DrawImage(image, 0, 0, thumbnail.Width, thumbnail.Height);
			}
			return thumbnail;
		}

		/// <summary>The image encoded as JPEG (copied first: libgdiplus cannot encode every bitmap layout directly).</summary>
		public static byte[] ImageToJpgBytes(Image image, bool dispose) {
			try {
				using (Bitmap copy = new Bitmap(image))
				using (MemoryStream stream = new MemoryStream()) {
					copy.Save(stream, ImageFormat.Jpeg);
					return stream.ToArray();
				}
			} finally {
				if (dispose) image.Dispose();
			}
		}
	}
}

namespace cyviRix.Framework.Xml {
	public static partial class XmlUtil {
		/// <summary>The element's text converted to the type of <paramref name="defaultValue"/>, or that default when missing or not convertible.</summary>
		public static T GetElementValue<T>(XmlElement element, T defaultValue) {
			if (element == null) return defaultValue;
			try { return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(element.InnerText.Trim()); }
			catch (Exception) { return defaultValue; }
		}
	}
}

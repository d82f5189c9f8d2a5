// Stand-in for the VintaSoft TWAIN .NET SDK image encoders (namespace Vintasoft.Twain.ImageEncoders).
// They write a scanned page in its format with System.Drawing; the PDF encoder uses PDFsharp: each page
// is a JPEG image, and a stream that already holds a PDF document gets the page appended to it.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace Vintasoft.Twain.ImageEncoders
{
    public abstract class TwainImageEncoderSettings
    {
        readonly ImageFormat format;

        protected TwainImageEncoderSettings(ImageFormat format) { this.format = format; }

        internal virtual void Save(Bitmap image, Stream stream)
        {
            image.Save(stream, format);
        }
    }

    public class TwainBmpEncoderSettings : TwainImageEncoderSettings
    {
        public TwainBmpEncoderSettings() : base(ImageFormat.Bmp) { }
    }

    public class TwainGifEncoderSettings : TwainImageEncoderSettings
    {
        public TwainGifEncoderSettings() : base(ImageFormat.Gif) { }
    }

    public class TwainPngEncoderSettings : TwainImageEncoderSettings
    {
        public TwainPngEncoderSettings() : base(ImageFormat.Png) { }
    }

    public class TwainTiffEncoderSettings : TwainImageEncoderSettings
    {
        public TwainTiffEncoderSettings() : base(ImageFormat.Tiff) { }
    }

    public class TwainJpegEncoderSettings : TwainImageEncoderSettings
    {
        public TwainJpegEncoderSettings() : base(ImageFormat.Jpeg) { }
    }

    public class TwainPdfEncoderSettings : TwainImageEncoderSettings
    {
        public TwainPdfEncoderSettings() : base(ImageFormat.Jpeg) { }

        internal override void Save(Bitmap image, Stream stream)
        {
            PdfDocument document;
            if (stream.Length > 0)
            {
                stream.Position = 0;
                MemoryStream old = new MemoryStream();
                stream.CopyTo(old);
                old.Position = 0;
                document = PdfReader.Open(old, PdfDocumentOpenMode.Modify);
            }
            else
                document = new PdfDocument();

            MemoryStream jpeg = new MemoryStream();
            base.Save(image, jpeg);
            jpeg.Position = 0;
            using (XImage ximage = XImage.FromStream(jpeg))
            {
                PdfPage page = document.AddPage();
                double dpiX = image.HorizontalResolution > 1 ? image.HorizontalResolution : 96;
                double dpiY = image.VerticalResolution > 1 ? image.VerticalResolution : 96;
                page.Width = XUnit.FromPoint(image.Width * 72.0 / dpiX);
                page.Height = XUnit.FromPoint(image.Height * 72.0 / dpiY);
                using (XGraphics graphics = XGraphics.FromPdfPage(page))
                    graphics.DrawImage(ximage, 0, 0, page.Width.Point, page.Height.Point);
            }
            stream.SetLength(0);
            document.Save(stream, false);
        }
    }
}

/*
 * Holds the scanner settings, temporary image files and in-memory card images shared by every card
 * scanner, and runs the common scan pipeline on top of abstract device methods. Initialize must
 * run first, because it reads the add-in configuration and creates the temp file paths used by the
 * grayscale, join and dispose steps. ScanDocument(out) calls the subclass's ScanDocument,
 * optionally converts both side files to grayscale, then runs ParseDocument and ExtractData, and
 * hands back the shared structuredData dictionary. Side images A and B can be replaced from
 * outside with SetImages and combined into one JPEG by JoinImages, while Dispose deletes the three
 * temp files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.Data;
using System.Text.RegularExpressions;
using cyviRix.Prm.Client.UI.BaseControls;
using System.Windows.Forms;

namespace cyviRix.Prm.AddIns
{
    public abstract class CSSNInterfaceBase : IDisposable
    {
        protected string imageBuffer;
        /// <summary>
        /// Temp file paths for the front, back and combined images. Initialize sets all three and
        /// Dispose deletes them. The back path is the front path with "-back" inserted before the
        /// extension.
        /// </summary>
        protected string imageSideAFile;
        protected string imageSideBFile;
        protected string imageSideABFile;

        /// <summary>
        /// Scan settings that Initialize fills from the add-in configuration. Card size, dpi and
        /// wait are stored as strings and converted to Int16.
        /// </summary>
        protected Int16 scanHorizontal;
        protected Int16 scanVertical;
        protected Int16 scanResolution;
        protected bool autoCrop;
        protected Int16 waitTime;
        protected short duplexFlag;
        protected bool faceDown;
        protected bool scanRemote;
        protected bool saveVertical;
        protected bool scancolor;

        /// <summary>
        /// In-memory side images used by the crop, size-check and join methods. The combined image
        /// is rebuilt only by JoinImageSideAB, which also writes it to imageSideABFile.
        /// </summary>
        protected Bitmap imageSideA;
        protected Bitmap imageSideB;
        protected Bitmap imageSideAB;

        /// <summary>
        /// Field values for the current card. Initialize replaces this with an empty dictionary,
        /// and ScanDocument(out) returns this same instance rather than a copy.
        /// </summary>
        protected Dictionary<string, object> structuredData;

        protected CSSNAddInData addInData;
        protected int regionID;

        protected string region;
        protected string deviceName;
        protected string licenseKey;

        protected bool documentIsParsed;

        /// <summary>
        /// Holds reference to parent form.
        /// </summary>
        protected PrmForm parentForm;

        /// <summary>
        /// Only stores the device name; the object is not usable until Initialize is called.
        /// </summary>
        public CSSNInterfaceBase(string deviceName)
        {
            this.deviceName = deviceName;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        /// <param name="addInData"></param>
        public virtual int Initialize(PrmForm parent, CSSNAddInData addInData)
        {

            // This runs before parentForm is assigned below, so the message only appears if a form
            // was already set through ParentForm.
            UpdateStatus("Initializing scanner...");

            this.parentForm = parent;
            this.addInData = addInData;

            // These defaults match GetRegionIntValue, where "United States" maps to 0.
            region = "United States";
            regionID = 0;

            documentIsParsed = false;
            faceDown = true;

            structuredData = new Dictionary<string, object>();

            // The front temp file is created first so the back name can be derived from it; the
            // combined image gets its own temp file.
            imageSideAFile = CSSNUtilities.GetTempFileName(null, "cssn");

            imageSideBFile = GetBackFileName(imageSideAFile);
            imageSideABFile = CSSNUtilities.GetTempFileName(null, "cssn");

            //hard setting duplex
            duplexFlag = 1;

            // Each flag is true only when the stored text equals the lowercase word compared here
            // exactly, so values such as "True" count as false.
            scanRemote = this.addInData.GetProperty("cloud").Equals("true");

            saveVertical = 
                this.addInData.GetProperty("saveorientation").Equals("vertical");

            autoCrop =
                this.addInData.GetProperty("autocrop").Equals("true");

            scancolor =
                this.addInData.GetProperty("color").Equals("true");

            // These settings must be numeric strings in Int16 range. ImageSizeError only checks
            // ratios when the card size is 220 by 360 in either order.
            scanHorizontal = Convert.ToInt16(this.addInData.GetProperty("cardsizehorizontal"));
            scanVertical = Convert.ToInt16(this.addInData.GetProperty("cardsizevertical"));
            scanResolution = Convert.ToInt16(this.addInData.GetProperty("dpi"));
            waitTime = Convert.ToInt16(this.addInData.GetProperty("wait"));

            // Always reports success; a bad numeric setting surfaces as a conversion exception
            // above instead.
            return 1;
        }

        #region IDisposable Members
        /// <summary>
        /// Implementation of IDisposable::Dispose()
        /// </summary>
        public virtual void Dispose()
        {
            // Each file is checked before deletion so Dispose also works when a scan never wrote
            // it.
            if (File.Exists(imageSideAFile))
            {
                File.Delete(imageSideAFile);
            }

            if (File.Exists(imageSideBFile))
            {
                File.Delete(imageSideBFile);
            }

            if (File.Exists(imageSideABFile))
            {
                File.Delete(imageSideABFile);
            }
        }
        #endregion

        /// <summary>
        /// Scan the document.
        /// </summary>
        /// <returns>
        /// SUCCESS always (errors are displayed and return SCANNER_CANCELLED
        /// </returns>
        public abstract int ScanDocument();

        /// <summary>
        /// Initialize Neo Data Extraction Module and parse the document
        /// image just acquired.
        /// </summary>
        /// <returns>
        /// SUCCESS if the module initiaizes correctly
        /// error code otherwise
        /// </returns>
        public abstract int ParseDocument();

        /// <summary>
        /// Extract the data from the document image JUST parsed by the SLib.
        /// Fields are looked up in INeoFieldIDs.
        /// </summary>
        /// <returns>
        /// SUCCESS always
        /// </returns>
        public abstract int ExtractData();

        /// <summary>
        /// Return true if there is a scanner configured.
        /// </summary>
        /// <returns></returns>
        public abstract bool ScannerIsValid();

        /// <summary>
        /// Sets the physical scanner device.
        /// </summary>
        /// <returns></returns>
        protected abstract int SetScannerDevice();

        // =====================================================================
        // Public methods
        // =====================================================================
        /// <summary>
        /// Scans the image and drills into values.
        /// </summary>
        /// <param name="structuredData"></param>
        /// <returns></returns>
        public int ScanDocument(out Dictionary<string, object> structuredData)
        {
            // The out value stays null unless both the scan and ProcessDocument return
            // non-negative codes.
            int rv = ScanDocument();
            structuredData = null;

            if (rv >= 0)
            {
                // The side files on disk are converted before ProcessDocument runs;
                // ConvertToGrayScale checks the same color flag again itself.
                if (!scancolor)
                {
                    ConvertToGrayScale();
                }

                rv = ProcessDocument();

                if (rv >= 0)
                {
                    structuredData = this.structuredData;
                }
            }

            return rv;
        }

        public int ProcessDocument()
        {
            // ExtractData runs only after a successful parse, and its own result is ignored; the
            // return value is always ParseDocument's code.
            int rv = -1;

            rv = ParseDocument();

            if (rv >= 0)
            {
                ExtractData();
            }

            if (imageSideA != null && imageSideB != null)
            {
                Bitmap imageSideAB = this.ImageSideAB;
            }

            return rv;
        }

        /// <summary>
        /// Property for parent form.  For windowless usage, this will be null.
        /// For standalone usage, this will be non-null.
        /// </summary>
        public PrmForm ParentForm
        {
            get { return parentForm; }
            set { parentForm = value; }
        }


        /// <summary>
        /// Update status.
        /// </summary>
        /// <param name="msg"></param>
		public void UpdateStatus(string msg)
        {
            // In windowless use parentForm is null, so status text is dropped.
            if (parentForm != null)
            {
                parentForm.SetStatusText(msg);
            }
        }

        /// <summary>
        /// Message handling.
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public void Message(string msg)
        {
            // The modal message box appears even in windowless use; only the status text depends
            // on a parent form.
            UpdateStatus("Scanning error");
            MessageBox.Show(msg);
        }

        public void SetImages(Image sideA, Image sideB)
        {
            // new Bitmap copies each image, so the caller may dispose its own images afterwards.
            imageSideA = new Bitmap(sideA);
            imageSideB = new Bitmap(sideB);
        }

        public void ConvertToGrayScale()
        {
            if (!scancolor)
            {
                // Each side is read from its temp file, converted by CSSNUtilities.GrayScale, and
                // saved back over the same path, replacing the color scan.
                Bitmap currBMP = CSSNUtilities.GrayScale(new Bitmap(GetImageFromFile(imageSideAFile)));
                if (currBMP != null)
                { currBMP.Save(imageSideAFile); }
                currBMP = CSSNUtilities.GrayScale(new Bitmap(GetImageFromFile(imageSideBFile)));
                if (currBMP != null)
                { currBMP.Save(imageSideBFile); }
            }
        }

        /// <summary>
        /// Returns true only when auto-crop is on, the card size is 220 by 360 in either order, and
        /// at least one side's long-to-short ratio fails GoodCardRatio. For example, a 1000 by 600
        /// side gives 1.667, which is within 0.30 of 360/220 (about 1.636) and passes. A 1000 by
        /// 1000 side gives 1.0 and fails.
        /// </summary>
        public bool ImageSizeError()
        {
            bool found = false;
			        
            if (autoCrop)
            {
                if ((scanVertical == 220 && scanHorizontal == 360) ||
                    (scanVertical == 360 && scanHorizontal == 220))
                {
                    bool ahorizontal = imageSideA.Width > imageSideA.Height;
                    bool bhorizontal = imageSideB.Width > imageSideB.Height;
                    // The ratio is always the long edge over the short edge, so it is at least 1
                    // whichever way the card lies.
                    double aRatio = ahorizontal ?
                         (imageSideA.Width * 1.0) / (imageSideA.Height * 1.0) :   // horizontal
                         (imageSideA.Height * 1.0) / (imageSideA.Width * 1.0);    // vertical
                    double bRatio = bhorizontal ?
                         (imageSideB.Width * 1.0) / (imageSideB.Height * 1.0) :   // horizontal
                         (imageSideB.Height * 1.0) / (imageSideB.Width * 1.0);    // vertical


                    found = !(GoodCardRatio(aRatio) && GoodCardRatio(bRatio));


                }


            }

            return found;
        }

        /// <summary>
        /// Trims the two in-memory side images toward a card shape, choosing the cut by which sides
        /// pass the ratio test in ImageState. The temp files are not touched.
        /// </summary>
        public void TempFixCropImage()
        {
            bool ahorizontal, bhorizontal, abad, bbad;
            ImageState(imageSideA, out ahorizontal, out abad);
            ImageState(imageSideB, out bhorizontal, out bbad);

            // ImageState's last out is true when a side's ratio is within tolerance, so this
            // branch runs when neither side passes and both sides are cut to a fixed shape.
            if (!abad && !bbad)
            {
                if (ahorizontal)
                {
                    // The width is derived from the height at 360:220, so a height of 660 gives a
                    // width of 1080. Side A keeps its left part of that width and side B keeps its
                    // right part.
                    Size newDimensions = new Size(Convert.ToInt16(imageSideA.Height * ((360.0) / (220.0))), imageSideA.Height);
                    Rectangle DestinationRectangle = new Rectangle(0, 0, newDimensions.Width, newDimensions.Height);
                    imageSideA = CropImage(imageSideA, DestinationRectangle);
                    DestinationRectangle = new Rectangle(imageSideB.Width - newDimensions.Width, 0,
                                                          newDimensions.Width, newDimensions.Height);
                    imageSideB = CropImage(imageSideB, DestinationRectangle);
                }
                else
                {
                    // Vertical images keep their full width and only the top 900 pixels of both
                    // sides.
                    Size newDimensions = new Size(imageSideA.Width, Convert.ToInt16(900.0));
                    Rectangle DestinationRectangle = new Rectangle(0, 0, newDimensions.Width, newDimensions.Height);
                    imageSideA = CropImage(imageSideA, DestinationRectangle);
                    DestinationRectangle = new Rectangle(0, 0,
                                                          newDimensions.Width, newDimensions.Height);
                    imageSideB = CropImage(imageSideB, DestinationRectangle);
                }
            }
            else
            {
                // When side A passes, B is cut to A's size from B's right edge. Both orientation
                // branches use the same rectangle.
                if (abad)
                {
                    if (ahorizontal)
                    {
                        Rectangle DestinationRectangle = new Rectangle(imageSideB.Width - imageSideA.Width, 0,
                                                                imageSideA.Width, imageSideA.Height);
                        imageSideB = CropImage(ImageSideB, DestinationRectangle);
                    }
                    else
                    {
                        Rectangle DestinationRectangle = new Rectangle(imageSideB.Width - imageSideA.Width, 0,
                                                                imageSideA.Width, imageSideA.Height);
                        imageSideB = CropImage(ImageSideB, DestinationRectangle);
                    }
                }
                else
                    if (bbad)
                    {
                        // When only side B passes, A is cut to B's size from its top-left corner.
                        Rectangle DestinationRectangle = new Rectangle(0,
                                                                0, imageSideB.Width,
                                                                imageSideB.Height);
                        imageSideA = CropImage(imageSideA, DestinationRectangle);
                    }
            }
        }

        /// <summary>
        /// Copies the given pixel rectangle of the source onto a new bitmap of the rectangle's
        /// size, placed at the origin.
        /// </summary>
        private Bitmap CropImage(Bitmap source, Rectangle section)
        {
            Bitmap bitmap = new Bitmap(section.Width, section.Height);
            Graphics g = Graphics.FromImage(bitmap);
            g.DrawImage(source, 0, 0, section, GraphicsUnit.Pixel);
            return bitmap;
        }

        /// <summary>
        /// Accepts ratios within 0.30 of 360/220, roughly 1.34 to 1.94.
        /// </summary>
        private bool GoodCardRatio(double ratio)
        {
            return Math.Abs(ratio - (360.0 / 220.0)) < 0.30;
        }

        private void ImageState(Bitmap image, out bool horizontal, out bool good)
        {
            horizontal = image.Width > image.Height;
            double ratio = horizontal ?
                 (image.Width * 1.0) / (image.Height * 1.0) :   // horizontal
                 (image.Height * 1.0) / (image.Width * 1.0);    // vertical
            good = GoodCardRatio(ratio);
        }

        /// <summary>
        /// The canvas is as wide as both images together and as tall as the taller one. For
        /// example, a 600x400 and a 600x380 pair gives 1200x400, with the right image drawn at x
        /// 600.
        /// </summary>
        private Bitmap JoinImagesSideBySide(Bitmap left, Bitmap right)
        {
            Bitmap bitmap = null;

            bitmap = new Bitmap(left.Width + right.Width,
                                Math.Max(left.Height, right.Height));

            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.DrawImage(left, 0, 0);
                g.DrawImage(right, left.Width, 0);
            }

            return bitmap;
        }

        /// <summary>
        /// Stacks top over bottom on a canvas as wide as the wider image and as tall as both
        /// together.
        /// </summary>
        private Bitmap JoinImagesTopToBottom(Bitmap top, Bitmap bottom)
        {
            Bitmap bitmap = null;
            bitmap = new Bitmap(Math.Max(top.Width, bottom.Width),
                                top.Height + bottom.Height);

            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.DrawImage(top, 0, 0);
                g.DrawImage(bottom, 0, top.Height);
            }

            return bitmap;
        }

        // =====================================================================
        // Public property accessors
        // =====================================================================
        public string DeviceName
        {
            get
            {
                return deviceName;
            }
        }

        public string LicenseKey
        {
            get
            { return licenseKey; }
            set
            { licenseKey = value; }
        }

        public string Region
        {
            get
            {
                return region;
            }
            set
            {
                region = value;
            }
        }

        public Dictionary<string, object> StructuredData
        {
            get
            {
                return structuredData;
            }
        }

        /// <summary>
        /// Initialize sets this to true, and nothing shown here changes it.
        /// </summary>
        public bool FaceDown()
        {
            return faceDown;
        }

        public string ImageSideAFile
        {
            get
            {
                return imageSideAFile;
            }
        }

        public string ImageSideBFile
        {
            get
            {
                return imageSideBFile;
            }
        }

        public string ImageSideABFile
        {
            get
            {
                return imageSideABFile;
            }
        }

        public Bitmap ImageSideA
        {
            get { return imageSideA; }
        }

        public Bitmap ImageSideB
        {
            get { return imageSideB; }
        }

        public Bitmap ImageSideAB
        {
            get { return imageSideAB; }
        }

        /// <summary>
        /// Rebuilds the combined image and its file after the sides change, for example after
        /// SetImages.
        /// </summary>
        public void JoinImages()
        {
            JoinImageSideAB();
        }

        protected void JoinImageSideAB()
        {
            imageSideAB = null;

            if (imageSideA != null && imageSideB != null)
            {
                // The saveorientation setting chooses stacking over side-by-side. With one side
                // present the combined image is a copy of it; with none, neither the field nor the
                // file is written.
                imageSideAB = saveVertical ?
                    JoinImagesTopToBottom(imageSideA, imageSideB) :
                    JoinImagesSideBySide(imageSideA, imageSideB);
            }
            else if (imageSideA != null)
            {
                imageSideAB = new Bitmap(imageSideA);
            }
            else if (imageSideB != null)
            {
                imageSideAB = new Bitmap(imageSideB);
            }

            if (imageSideAB != null)
            {
                // Always saved as JPEG, whatever extension the temp file name has.
                imageSideAB.Save(ImageSideABFile, ImageFormat.Jpeg);
            }
        }
        
        /// <summary>
        /// Turns each character into one byte, keeping only the low 8 bits of its code, then
        /// decodes those bytes as an image. A null string returns null.
        /// </summary>
        protected Image GetImageFromBuffer(string imagebuffer)
        {
            if (imagebuffer != null)
            {
                byte[] imageStream;
                char[] chars = imagebuffer.ToCharArray();

                byte[] bytes = new byte[chars.Length];

                for (int i = 0; i < chars.Length; i++)
                {
                    bytes[i] = (byte)chars[i];
                }
                imageStream = bytes;

                // The stream stays open: the image reads from it for as long as it lives.
                MemoryStream memoryStream = new MemoryStream(imageStream);

                Image image = Image.FromStream(memoryStream);
                return image;
            }
            return null;
        }

        /// <summary>
        /// Returns null for a missing file or any path containing ".ejpg"; otherwise it decodes a
        /// copy of the file held in memory, which the image keeps, and closes the file.
        /// </summary>
        protected Image GetImageFromFile(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }

            if (filePath.Contains(".ejpg"))
            {
                return null;
            }

            FileStream fileStream = new FileStream(filePath, System.IO.FileMode.Open);
            MemoryStream memoryStream = new MemoryStream();
            fileStream.CopyTo(memoryStream);
            memoryStream.Position = 0;
            Image image = Image.FromStream(memoryStream);
            fileStream.Close();
            fileStream = null;
            return image;
        }

        /// <summary>
        /// Any other name, including a difference in case or spacing, returns -1.
        /// </summary>
        protected int GetRegionIntValue(string region)
        {
            switch (region)
            {
                case "United States":
                    return 0;
                case "Australia":
                    return 4;
                case "Asia":
                    return 5;
                case "Canada":
                    return 1;
                case "America":
                    return 2;
                case "Europe":
                    return 3;
                case "Africa":
                    return 7;
                case "General doc.":
                    return 6;
            }

            return -1;
        }

        /// <summary>
        /// Get filename for back image, given the filename for the front.
        /// </summary>
        /// <param name="inFile"></param>
        /// <returns></returns>
        protected string GetBackFileName(string inFile)
        {
            string outFile = null;

            // For example, cssn12.tmp becomes cssn12-back.tmp, and a name with no dot just gets
            // -back appended.
            int i = inFile.LastIndexOf('.');

            if (i == -1)
            {
                outFile = inFile + "-back";
            }
            else
            {
                outFile = inFile.Substring(0, i) + "-back." + inFile.Substring(i + 1);
            }

            return outFile;
        }

        /// <summary>
        /// Collapses every run of whitespace, including tabs and line breaks, into one space
        /// without trimming the ends.
        /// </summary>
        protected string CleanString(string str)
        {
            string s = Regex.Replace(str, @"\s+", " ");
            return s;
        }
    }
}

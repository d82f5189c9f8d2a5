/*
 * Reads a driver's license from the scanned side images. ParseDocument has the SDK detect the
 * state, which side is the front, and each side's rotation angle. ExtractData then saves the face
 * photo and copies the person's fields into structuredData, and ReformatImages rotates, orders,
 * grays and joins the two sides. Each field property prefers the barcode value and falls back to
 * the value read by OCR from the card image. ParseDocument must run before ExtractData, since the
 * angles, face side and documentIsParsed come from it.
 */
using System;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Prm.AddIns;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UtilityLibrary;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.InterfaceHub;
using cyviRix.Prm.Client.Data;
using cyviRix.Framework.Exceptions;
using NetScanW;
using NetScanWex;

namespace cyviRix.Prm.AddIns
{
    public class CSSNTwainInterfaceDL : CSSNTwainInterfaceBase
    {

        protected NetScanW.IdDataClass idData;
        protected NetScanWex.IdDataClass idDataEx;
        protected NetScanW.CBarCodeClass barcode;
        protected NetScanWex.CBarCode barCodeEx;
        protected Boolean barcodeRead;
        protected string imageFaceFile;
        protected Bitmap imageFace;

        /// <summary>
        /// Rotation angles for the two sides, filled by DetectProcessDuplexEX.
        /// </summary>
        private int angleA;
        private int angleB;
        /// <summary>
        /// Filled during detection; 0 makes side A face down.
        /// </summary>
        private int imageA_assignment;
        /// <summary>
        /// State identifier from detection; it stays -1 when detection is skipped or fails.
        /// </summary>
        private int stateID;

        public CSSNTwainInterfaceDL(string deviceName) : base(deviceName)
        {
        }

        /// <summary>
        /// The license-specific SDK objects are created only when base initialization succeeded.
        /// Path.GetTempFileName creates the empty face image file that Dispose later deletes.
        /// </summary>
        public override int Initialize(PrmForm parent, CSSNAddInData addInData)
        {
            int returnValue = base.Initialize(parent, addInData);
            if (returnValue >= 0)
            {
                imageFaceFile = Path.GetTempFileName();
                barcode = new NetScanW.CBarCodeClass();
                barCodeEx = new NetScanWex.CBarCodeClass();
                idData = new NetScanW.IdDataClass();
                idDataEx = new NetScanWex.IdDataClass();
                idData.InitLibrary(CSSNCore.LicenseKey);
                barcode.InitLibrary(CSSNCore.LicenseKey);
            }
            return returnValue;
        }

        public override int ParseDocument()
        {
            int returnValue = -1;
            bool imageOnly = addInData.GetProperty("imageonly").Equals("true");
            UpdateStatus("Parsing document...");
            // Reset to -1 so that in image-only mode the detection call is skipped and the stateID
            // >= 0 branch is not taken.
            this.stateID = -1;
            idDataEx.RegionSet(this.GetRegionIntValue(this.region));
            if (imageOnly == false)
                this.stateID = idDataEx.DetectProcessDuplexEX("", "", this.stateID, ref this.imageA_assignment, ref this.angleA, ref this.angleB, System.Convert.ToInt16("0"));

            if (this.stateID >= 0)
            {

                returnValue = 1;
                this.faceDown = (this.imageA_assignment == 0 ? true : false);
                
                // Both readers are refreshed after detection and before any field property is
                // read.
                idData.RefreshData();
                barcode.RefreshData();
                string rawData;
                barcode.GetRawData(out rawData);
                // barcodeRead is true whenever the barcode reader produced any raw text.
                this.barcodeRead = rawData != "";
                documentIsParsed = true;

            }
            else if (imageOnly == true)
            {
                // Image-only returns 0 with faceDown false and leaves documentIsParsed unchanged.
                returnValue = 0;
                faceDown = false;
            }
            else
            {
                Message("Cannot parse document - cannot determine state in the the driver's license image.");
            }
            return returnValue;
        }

        /// <summary>
        /// Returns 0 in image-only mode and the GetFaceImage result after a successful parse.
        /// Otherwise it returns -1 with a message. Both data paths end by calling ReformatImages.
        /// </summary>
        public override int ExtractData()
        {
            int returnValue = -1;
            bool imageOnly = addInData.GetProperty("imageonly").Equals("true");
            UpdateStatus("Extracing data...");
            if (imageOnly == true)
            {
                returnValue = 0;
                // No face photo exists without detection, so AttachmentImage is null here.
                this.imageFace = null;
                structuredData.Add("AttachmentImage", ImageFace);
                structuredData.Add("AttachmentFile", ImageSideABFile);
                structuredData.Add("BarcodeRead", BarcodeRead());
                structuredData.Add("CSSN", true);
                ReformatImages();
            }
            else if (documentIsParsed)
            {
                // The face is cut out using the detected state, saved to imageFaceFile, and loaded
                // into a new Bitmap.
                returnValue = idData.GetFaceImage("", imageFaceFile, this.stateID);
                this.imageFace=new Bitmap(GetImageFromFile(imageFaceFile));

                structuredData.Add("LastName", Uty.AutoCaps(LastName));
                structuredData.Add("FirstName", Uty.AutoCaps(FirstName));
                structuredData.Add("MiddleName", Uty.AutoCaps(MiddleName));
                
                structuredData.Add("Suffix", Suffix);
                
                structuredData.Add("Address1", Uty.AutoCaps(Address));
                structuredData.Add("Address2", Uty.AutoCaps(Address2));
                structuredData.Add("City", Uty.AutoCaps(City));
                structuredData.Add("State", State);
                structuredData.Add("Zip", Zip);
 
                structuredData.Add("Gender", Gender);
                structuredData.Add("SocialSecurityNumber", "");
                structuredData.Add("DriverLicenseNumber", DriversLicense);
                structuredData.Add("DriverLicenseState", State);
     
                // Birthdate is left out when the date could not be parsed, which DateOfBirthLong
                // signals with DateTime.MinValue.
                if (DateOfBirthLong.Equals(DateTime.MinValue) == false)
                    structuredData.Add("Birthdate", DateOfBirthLong);
                structuredData.Add("AttachmentImage", ImageFace);
                structuredData.Add("AttachmentFile", ImageSideABFile);
                structuredData.Add("BarcodeRead", BarcodeRead());
                structuredData.Add("CSSN", true);
                ReformatImages();

            }
            else
            {
                Message("Cannot read document.");
            }
            return returnValue;
        }

        /// <summary>
        /// Needs ParseDocument first, because the angles and FaceDown come from detection. In the
        /// parsed path both files are rotated, then FaceDown picks which file becomes imageSideA.
        /// Load failures are rethrown as DeveloperException carrying FaceDown and both file paths.
        /// </summary>
        public override void ReformatImages()
        {
            bool imageOnly = addInData.GetProperty("imageonly").Equals("true");
            if (imageOnly == true)
            {
                try
                {
                    this.imageSideA = new Bitmap(GetImageFromFile(imageSideAFile));
                    this.imageSideB = new Bitmap(GetImageFromFile(imageSideBFile));
                }
                catch (Exception ex)
                {
                    throw new DeveloperException("FaceDown is " + FaceDown() + " SideA " + ((imageSideAFile == null) ? "NULL" : imageSideAFile) + " SideB " + ((imageSideBFile == null) ? "NULL" : imageSideBFile), ex);
                }
            }
            else
            {
                AlignFrontImage(angleA);
                AlignBackImage(angleB);
                try
                {
                    this.imageSideA = new Bitmap(GetImageFromFile((FaceDown() ? imageSideAFile : imageSideBFile)));
                    this.imageSideB = new Bitmap(GetImageFromFile((FaceDown() ? imageSideBFile : imageSideAFile)));
                }
                catch (Exception ex)
                {
                    throw new DeveloperException("FaceDown is " + FaceDown() + " SideA " + ((imageSideAFile == null) ? "NULL" : imageSideAFile) + " SideB " + ((imageSideBFile == null) ? "NULL" : imageSideBFile), ex);
                }
            }
            // Both paths run grayscale conversion, the size check with crop, and joining, in this
            // order.
            ConvertToGrayScale();
            if (ImageSizeError()) TempFixCropImage();
            JoinImageSideAB();
        }

        /// <summary>
        /// Base cleanup runs first, and then the temporary face image file is deleted.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (File.Exists(imageFaceFile)) File.Delete(imageFaceFile);
        }

        public bool BarcodeRead()
        {
            return barcodeRead;
        }

        /// <summary>
        /// A non-empty barcode value wins; otherwise the OCR value is used, with either one passed
        /// through CleanString. The same barcode-first rule holds for the other field properties
        /// below.
        /// </summary>
        public string Name
        {
            get
            {
                return (string.IsNullOrEmpty(barcode.Name) == false ? CleanString(barcode.Name) : CleanString(idData.Name));
            }
        }
        public string FirstName
        {
            get
            {
                return (string.IsNullOrEmpty(barcode.NameFirst) == false ? barcode.NameFirst : idData.NameFirst);
            }
        }
        public string MiddleName
        {
            get
            {
                return (string.IsNullOrEmpty(barcode.NameMiddle) == false ? barcode.NameMiddle : idData.NameMiddle);
            }
        }
        public string LastName
        {
            get
            {
                return (string.IsNullOrEmpty(barcode.NameLast) == false ? barcode.NameLast : idData.NameLast);
            }
        }
        public string Suffix
        {
            get
            {
                return (string.IsNullOrEmpty(barcode.NameSuffix) == false ? barcode.NameSuffix : idData.NameSuffix);
            }
        }
        public string DriversLicense
        {
            get
            {
                return (string.IsNullOrEmpty(barcode.license) == false ? barcode.license : idData.license);
            }
        }
        /// <summary>
        /// Parses a date with a two-digit year; any parse failure, including an empty OCR value,
        /// yields DateTime.MinValue.
        /// </summary>
        public DateTime DateOfBirthShort
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(barcode.DateOfBirth) == false)
                        return DateTime.ParseExact(barcode.DateOfBirth, "MM-dd-yy", System.Globalization.CultureInfo.InvariantCulture);
                    else
                        return DateTime.ParseExact(idData.DateOfBirth, "MM-dd-yy", System.Globalization.CultureInfo.InvariantCulture);
                }
                catch { return DateTime.MinValue; }
            }
        }
        /// <summary>
        /// Uses the barcode's two-digit-year date when present, otherwise the OCR reader's
        /// four-digit-year date. A parsed date later than today is moved back 100 years, so a
        /// two-digit year placed in the coming century lands in the past one. A parse failure gives
        /// DateTime.MinValue, which ExtractData checks for.
        /// </summary>
        public DateTime DateOfBirthLong
        {
            get
            {
                DateTime dateValue;
                try
                {
                    if (string.IsNullOrEmpty(barcode.DateOfBirth) == false)
                        dateValue = DateTime.ParseExact(barcode.DateOfBirth, "MM-dd-yy", System.Globalization.CultureInfo.InvariantCulture);
                    else
                        dateValue = DateTime.ParseExact(idDataEx.DateOfBirth4, "MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    if (dateValue > DateTime.Today)
                        dateValue = dateValue.AddYears(-100);
                }
                catch { dateValue = DateTime.MinValue; }
                return dateValue;
            }
        }
        public string IssueDate
        {
            get
            {

                return (string.IsNullOrEmpty(barcode.IssueDate) == false ? barcode.IssueDate : idData.IssueDate);
            }
        }
        public string ExpirationDate
        {
            get
            {
                return (string.IsNullOrEmpty(barcode.ExpirationDate) == false ? barcode.ExpirationDate : idData.ExpirationDate);
            }
        }
        /// <summary>
        /// Eyes, Hair, Height, Weight and Address2 read the barcode through the extended barcode
        /// object, falling back to the OCR reader.
        /// </summary>
        public string Eyes
        {
            get
            {
                return (string.IsNullOrEmpty(barCodeEx.Eyes) == false ? barCodeEx.Eyes : idData.Eyes);
            }
        }
        public string Hair
        {
            get
            {
                return (string.IsNullOrEmpty(barCodeEx.Hair) == false ? barCodeEx.Hair : idData.Hair);
            }
        }
        public string Height
        {
            get
            {
                return (string.IsNullOrEmpty(barCodeEx.Height) == false ? barCodeEx.Height : idData.Height);
            }
        }
        public string Weight
        {
            get
            {
                return (string.IsNullOrEmpty(barCodeEx.Weight) == false ? barCodeEx.Weight : idData.Weight);
            }
        }
        public string Address
        {
            get
            {
                return (string.IsNullOrEmpty(barcode.Address) == false ? CleanString(barcode.Address) : CleanString(idData.Address));
            }
        }
        public string Address2
        {
            get
            {
                return (string.IsNullOrEmpty(barCodeEx.Address2) == false ? CleanString(barCodeEx.Address2) : CleanString(idData.Address2));
            }
        }
        public string City
        {
            get
            {
                return (string.IsNullOrEmpty(barcode.City) == false ? barcode.City : idData.City);
            }
        }
        public string Zip
        {
            get
            {
                return (string.IsNullOrEmpty(barcode.Zip) == false ? barcode.Zip : idData.Zip);
            }
        }
        public string State
        {
            get
            {
                return (string.IsNullOrEmpty(barcode.State) == false ? barcode.State : idData.State);
            }
        }
        /// <summary>
        /// County and Restriction come only from OCR; CountryShort and IdCountry come only from the
        /// extended OCR object.
        /// </summary>
        public string County
        {
            get
            {
                return idData.County;
            }
        }
        public string CountryShort
        {
            get
            {
                return idDataEx.CountryShort;
            }
        }
        public string IdCountry
        {
            get
            {
                return idDataEx.IdCountry;
            }
        }
        public string Class
        {
            get
            {
                return (string.IsNullOrEmpty(barcode.Class) == false ? barcode.Class: idData.Class);
            }
        }
        public string Restriction
        {
            get
            {
                return idData.Restriction;
            }
        }
        public string Gender
        {
            get
            {
                return (string.IsNullOrEmpty(barcode.Sex) == false ? barcode.Sex : idData.Sex);
            }
        }

		/// <summary>
		/// Null until ExtractData runs, and it stays null in image-only mode.
		/// </summary>
		public Bitmap ImageFace
		{
			get
			{
				return imageFace;
			}
		}
		public string ImageFaceFile {
            get
            {
                return imageFaceFile;
            }
        }
        /// <summary>
        /// Returns the same image as ImageFace.
        /// </summary>
        public Bitmap ImageAttachment
        {
            get
            {
                return ImageFace;
            }
        }
        /// <summary>
        /// Returns the same path as ImageFaceFile.
        /// </summary>
        public string FileAttachment
        {
            get
            {
                return ImageFaceFile;
            }
        }
    }
}

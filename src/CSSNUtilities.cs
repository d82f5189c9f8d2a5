/*
 * Static helpers for the scanner add-ins, holding no state. They provide resolution and size
 * constants, checks that classify a scanner by name or by numeric type, and loaders that turn
 * files, byte strings or base64 text into images. They also provide an in-place grayscale pass and
 * a temp file name builder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using cyviRix.Prm.AddIns;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.InterfaceHub;
using cyviRix.Prm.Client.Data;


namespace cyviRix.Prm.AddIns
{
    public static class CSSNUtilities
    {
        public const int ResolutionDefaultDL = 600,
            ResolutionLowDL = 150,
            ResolutionMediumDL = 300,
            ResolutionHighDL = 600,
            ResolutionDefaultMed = 300,
            ResolutionLowMed = 150,
            ResolutionMediumMed = 300,
            ResolutionHighMed = 600,
            DefaultSizeLong = 360,
            DefaultSizeShort = 220;
        /// <summary>
        /// Case-insensitive substring test; null or empty names give false.
        /// </summary>
        public static Boolean IsCSSNScanner(string name)
        {
            if (string.IsNullOrEmpty(name)) return false;
            string tempName = name.ToLower();
            return tempName.IndexOf("scanshell") < 0 ? false : true;
        }
        public static Boolean IsScannerDuplex(int scanner_type)
        {
            Boolean duplex = false;
            switch (scanner_type)
            {
                case 9: //csn550-CS13(Double)
                case 14: //csn800-CS13(Duplex)
                case 15: //csn800-CS15(CS Duplex)
                case 26: //csn850/880-CS25r
                case 29: //csn1000 - CS38
                case 30: //csn 900 - CS37
                case 27: //csn550-CS25r
                    duplex = true;
                    break;
            }
            return duplex;
        }
        /// <summary>
        /// Defaults to true; only the listed types return false.
        /// </summary>
        public static Boolean IsScannerOCR(int scanner_type)
        { //OCR Driver License
            Boolean ocr = true;
            switch (scanner_type)
            {
                case 3:  //csn500dl-CS15
                case 6:  //csn550-CS13(DL,Double, Duplex)
                case 8:  //csn550-CS15(DL)
                case 15: //csn800-CS15(CS DL, CS Duplex)
                case 21: //csn700dl - CS38
                case 25: //CSN850/880-CS25r
                case 30: //csn 900 - CS37
                    ocr = false;
            break;
            }
            return ocr;
        }
        /// <summary>
        /// True only for the listed types; every other value, including 0 and negatives, gives
        /// false.
        /// </summary>
        public static Boolean IsCalibrateButtonRequired(int scanner_type)
        {
            bool calibrate = false;
            if (scanner_type == 1
                || scanner_type == 2
                || scanner_type == 3
                || scanner_type == 4
                || scanner_type == 5
                || scanner_type == 6
                || scanner_type == 7
                || scanner_type == 8
                || scanner_type == 9
                || scanner_type == 14
                || scanner_type == 15
                || scanner_type == 24
                || scanner_type == 25
                || scanner_type == 26
                || scanner_type == 29
                || scanner_type == 30)
            { calibrate = true; }
            return calibrate;
        }

        /// <summary>
        /// A missing file gives null instead of an exception; Image.FromStream throws if the file
        /// is not a readable image.
        /// </summary>
        public static System.Drawing.Image GetImageFromFile(string filePath)
        {
            if (File.Exists(filePath) == false) return null;
            FileStream fs = new FileStream(filePath, FileMode.Open);
            System.Drawing.Image returnValue = System.Drawing.Image.FromStream(fs);
            fs.Close();
            fs = null;
            return returnValue;
        }


        public static System.Drawing.Image GetImageFromBuffer(string imagebuffer)
        {
            if (imagebuffer != null)
            {
                char[] charArr = imagebuffer.ToCharArray();
                byte[] byteArr = new byte[charArr.Length];

                for (int i = 0; i < charArr.Length; i++)
                {
                    byteArr[i] = (byte)charArr[i];
                }

                // The stream stays open: the image reads from it for as long as it lives.
                return System.Drawing.Image.FromStream(new MemoryStream(byteArr));
            }
            else
                return null;
        }

        public static string GetServer()
        {
            return "cloudsdk.card-reader.com";
        }

        /// <summary>
        /// Does the same char-to-byte conversion as GetImageFromBuffer but returns the raw stream
        /// instead of an image. Null input gives null.
        /// </summary>
        public static MemoryStream _GetMemoryStreamFromBuffer(string imagebuffer)
        {
            if (imagebuffer != null)
            {
                char[] charArr = imagebuffer.ToCharArray();
                byte[] byteArr = new byte[charArr.Length];

                for (int i = 0; i < charArr.Length; i++)
                {
                    byteArr[i] = (byte)charArr[i];
                }

                return new MemoryStream(byteArr);
            }
            else
                return null;
        }


        public static void Base64ToImage(ref System.Drawing.Image NewImage, String base64Image)
        {
            // Invalid base64 throws here, outside the try; only failures while decoding the image
            // become a null result.
            Byte[] bitmapData = Convert.FromBase64String(base64Image);

            System.IO.MemoryStream streamBitmap = null;
            try
            {
                // GetUpperBound(0) > 0 needs at least two bytes, so zero or one decoded byte gives
                // null.
                if(bitmapData.GetUpperBound(0) > 0)
                {

                    streamBitmap = new System.IO.MemoryStream(bitmapData);
                    NewImage = System.Drawing.Image.FromStream(streamBitmap);

                }
                else NewImage = null;
            }
            catch (Exception ex)
            {
                string _m;
                _m = ex.ToString();
                NewImage = null;
            }
        }

        /// <summary>
        /// Changes the passed bitmap in place and returns the same object. Each pixel becomes the
        /// integer average of its channels, so (30, 60, 90) gives 60. The result is fully opaque,
        /// since FromArgb(r, g, b) sets alpha to 255.
        /// </summary>
        public static Bitmap GrayScale(Bitmap image)
        {
            int c;
            for (int i = 0; i < image.Height; i++)
                for (int j = 0; j < image.Width; j++)
                {
                    Color oc = image.GetPixel(j, i);
                    c = (oc.R + oc.G + oc.B) / 3;
                    image.SetPixel(j, i, Color.FromArgb(c,c,c));
                }
            return image;
        }

        /// <summary>
        /// Builds a unique name from a GUID and ext without creating the file. An empty path uses
        /// the system temp folder, and a path lacking a trailing backslash gets one, so "scans"
        /// becomes "scans\tempfile&lt;guid&gt;.tmp".
        /// </summary>
        public static string GetTempFileName(string path = null, string ext = "tmp")
        {
            string returnValue = "tempfile" + Guid.NewGuid().ToString() + "." + ext;
            if (string.IsNullOrEmpty(path))
                returnValue = Path.GetTempPath() + returnValue;
            else {
                if (path.Substring(path.Length - 1).Equals("\\") == false)
                    path = path + "\\";
                returnValue=path + returnValue;
            }
            return returnValue;
        }
    }
}

// Stand-in for the card scanner device behind the CSSN ScanShell SDK (NetScanW, NetScanWex,
// NetMedicSdkCOM). It is not a scanner: a "scan" copies the image files named by CSSN_FRONT_IMAGE
// and CSSN_BACK_IMAGE (a blank page when the back is unset), and what the OCR or the barcode would
// read comes from the text file beside the front image (same name, ".txt", one "Key=Value" a line).
// CSSN_SCANNERS lists the TWAIN sources the SDK reports (';' between names). With CSSN_FRONT_IMAGE
// unset or missing no card scanner is connected. Error codes below are this stand-in's own.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace NetScanW
{
    internal static class CardScanner
    {
        public const int NoScanner = -1, NotRecognised = -2, LicenseRefused = -21, NoMoreSources = -205;

        static readonly string[] states = ("AL AK AZ AR CA CO CT DE DC FL GA HI ID IL IN IA KS KY LA ME MD MA MI MN MS MO MT NE NV NH "
            + "NJ NM NY NC ND OH OK OR PA RI SC SD TN TX UT VT VA WA WV WI WY").Split(' ');

        public static string Selected;
        public static int NextSource;
        public static int MainImage;
        /// <summary>Files and text of the last scan; Fields is null when no text file lay beside the front image.</summary>
        public static string FrontFile, BackFile;
        public static Dictionary<string, string> Fields;

        static string FrontImage { get { return Environment.GetEnvironmentVariable("CSSN_FRONT_IMAGE"); } }

        public static bool Connected { get { return !string.IsNullOrEmpty(FrontImage) && File.Exists(FrontImage); } }

        public static string[] Sources()
        {
            return (Environment.GetEnvironmentVariable("CSSN_SCANNERS") ?? "").Split(';')
                .Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
        }

        public static int Select(string name)
        {
            string found = Sources().FirstOrDefault(s => string.Equals(s, name, StringComparison.OrdinalIgnoreCase));
            if (found == null) return NoScanner;
            Selected = found;
            return 0;
        }

        /// <summary>Writes the front to path and the back to path with "-back" before the extension.</summary>
        public static int Scan(string path)
        {
            if (Selected == null || !Connected) return NoScanner;
            int dot = path.LastIndexOf('.');
            string backPath = dot < 0 ? path + "-back" : path.Substring(0, dot) + "-back" + path.Substring(dot);
            File.Copy(FrontImage, path, true);
            string back = Environment.GetEnvironmentVariable("CSSN_BACK_IMAGE");
            if (!string.IsNullOrEmpty(back) && File.Exists(back))
                File.Copy(back, backPath, true);
            else
                using (Image front = Load(path))
                using (Bitmap blank = new Bitmap(front.Width, front.Height))
                {
                    using (Graphics g = Graphics.FromImage(blank)) g.Clear(Color.White);
                    blank.Save(backPath, ImageFormat.Jpeg);
                }
            FrontFile = path;
            BackFile = backPath;
            MainImage = 0;
            Fields = ReadFields(Path.ChangeExtension(FrontImage, ".txt"));
            return 0;
        }

        static Dictionary<string, string> ReadFields(string file)
        {
            if (!File.Exists(file)) return null;
            var fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in File.ReadAllLines(file))
            {
                int i = line.IndexOf('=');
                if (i > 0) fields[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
            }
            return fields;
        }

        public static string Field(Dictionary<string, string> fields, string key)
        {
            string value;
            return fields != null && fields.TryGetValue(key, out value) ? value : "";
        }

        public static int Number(string key)
        {
            int value;
            return int.TryParse(Field(Fields, key), out value) ? value : 0;
        }

        /// <summary>Index of the card's issuing state, or NotRecognised.</summary>
        public static int StateId()
        {
            return Fields == null ? NotRecognised : (Array.IndexOf(states, Field(Fields, "State").ToUpper()) is int i && i >= 0 ? i : NotRecognised);
        }

        /// <summary>The image that holds the card's front: side A unless FrontSide=1.</summary>
        public static string FrontSideFile { get { return Number("FrontSide") == 0 ? FrontFile : BackFile; } }

        public static Image Load(string file)
        {
            using (var stream = new MemoryStream(File.ReadAllBytes(file)))
            using (Image image = Image.FromStream(stream))
                return new Bitmap(image);
        }

        public static int Rotate(string inFile, int angle, string outFile)
        {
            if (!File.Exists(inFile)) return NoScanner;
            using (Image image = Load(inFile))
            {
                switch (((angle % 360) + 360) % 360)
                {
                    case 90: image.RotateFlip(RotateFlipType.Rotate90FlipNone); break;
                    case 180: image.RotateFlip(RotateFlipType.Rotate180FlipNone); break;
                    case 270: image.RotateFlip(RotateFlipType.Rotate270FlipNone); break;
                }
                image.Save(outFile, ImageFormat.Png);
            }
            return 0;
        }

        /// <summary>Cuts the photo (Face=x,y,w,h in pixels, else the left part of the card) from the front.</summary>
        public static int Face(string outFile)
        {
            if (FrontFile == null || !File.Exists(FrontSideFile)) return NoScanner;
            using (Bitmap card = (Bitmap)Load(FrontSideFile))
            {
                int[] r = Field(Fields, "Face").Split(',').Select(s => int.TryParse(s, out int v) ? v : -1).ToArray();
                Rectangle area = r.Length == 4 && r.All(v => v >= 0)
                    ? Rectangle.Intersect(new Rectangle(r[0], r[1], r[2], r[3]), new Rectangle(Point.Empty, card.Size))
                    : new Rectangle(card.Width / 20, card.Height / 5, card.Width * 3 / 10, card.Height * 3 / 5);
                if (area.Width == 0 || area.Height == 0) return NotRecognised;
                using (Bitmap face = card.Clone(area, card.PixelFormat))
                    face.Save(outFile, ImageFormat.Jpeg);
            }
            return 0;
        }
    }
}

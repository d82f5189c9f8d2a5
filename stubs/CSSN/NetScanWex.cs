// Stand-in for the CSSN ScanShell SDK's NetScanWex interop classes (scanner selection, TWAIN
// source list, duplex ID detection, activation). The device work is done by NetScanW.CardScanner.
// IsActivated always answers "not activated": activation is a licence.
using System.Linq;
using NetScanW;

namespace NetScanWex
{
    public class SLibExClass
    {
        /// <summary>Selects the ScanShell model given by number, whatever the TWAIN sources are.</summary>
        public short DefaultScanner { set { CardScanner.Selected = "ScanShell " + value; } }
        public short Duplex { get; set; }
        public short UseFixedModel { get; set; }
        public int UnInit() { CardScanner.Selected = null; return 0; }
        public int CalibrateScannerEx() { return 1; }
        public int SetTwainScanner(string deviceName) { return CardScanner.Select(deviceName); }

        public int GetFirstTwainSource(out string name)
        {
            CardScanner.NextSource = 0;
            return GetNextTwainSource(out name);
        }

        public int GetNextTwainSource(out string name)
        {
            string[] sources = CardScanner.Sources();
            name = CardScanner.NextSource < sources.Length ? sources[CardScanner.NextSource++] : "";
            return name.Length > 0 ? 0 : CardScanner.NoMoreSources;
        }
    }

    public class CImageClass
    {
        public int SetMainImage(int side) { CardScanner.MainImage = side; return 0; }
    }

    public class CActivateSwClass
    {
        public int IsActivated() { return CardScanner.LicenseRefused; }
    }

    public class IdDataClass
    {
        int region;
        public int RegionSet(int region) { this.region = region; return 0; }

        /// <summary>Finds the issuing state of the last scan (US region only); the text file's FrontSide,
        /// AngleA and AngleB tell which side is the front and how far each side is turned.</summary>
        public int DetectProcessDuplexEX(string fileA, string fileB, int stateId, ref int imageA_assignment, ref int angleA, ref int angleB, short flag)
        {
            if (region != 0 || CardScanner.FrontFile == null) return CardScanner.NotRecognised;
            imageA_assignment = CardScanner.Number("FrontSide");
            angleA = CardScanner.Number("AngleA");
            angleB = CardScanner.Number("AngleB");
            return CardScanner.StateId();
        }

        string F(string key) { return CardScanner.Field(CardScanner.Fields, key); }
        public string DateOfBirth4 { get { return F("DateOfBirth"); } }
        public string CountryShort { get { return F("CountryShort"); } }
        public string IdCountry { get { return F("IdCountry"); } }
    }

    public interface CBarCode
    {
        string Eyes { get; }
        string Hair { get; }
        string Height { get; }
        string Weight { get; }
        string Address2 { get; }
    }

    /// <summary>Extended barcode fields: empty until its own data is read, which the add-in never asks for.</summary>
    public class CBarCodeClass : CBarCode
    {
        public string Eyes { get { return ""; } }
        public string Hair { get { return ""; } }
        public string Height { get { return ""; } }
        public string Weight { get { return ""; } }
        public string Address2 { get { return ""; } }
    }
}

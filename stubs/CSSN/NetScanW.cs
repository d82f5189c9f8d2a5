// Stand-in for the CSSN ScanShell SDK's NetScanW interop classes (scanner, image, ID OCR and
// barcode libraries). The device work is done by CardScanner (see there). InitLibrary refuses
// every key with a licence error code: there is no valid key for a stand-in. The other members do
// not check it again; the add-in stops on the refusal itself.
using System.Collections.Generic;
using System.Linq;

namespace NetScanW
{
    public class SLibExClass
    {
        public int InitLibrary(string licenseKey) { return CardScanner.LicenseRefused; }
        public int IsScannerValid { get { return CardScanner.Selected != null && CardScanner.Connected ? 1 : 0; } }
        public int IsNeedCalibration { get { return 0; } }
        public int PaperInTray { get { return CardScanner.Connected ? 1 : 0; } }
        public short ScanHeight { get; set; }
        public short ScanWidth { get; set; }
        public short Resolution { get; set; }
        public int ScanToFileEx(string path) { return CardScanner.Scan(path); }
    }

    public class CImageClass
    {
        public int InitLibrary(string licenseKey) { return CardScanner.LicenseRefused; }
        public int RotateImage(string inFile, int angle, int flag, string outFile) { return CardScanner.Rotate(inFile, angle, outFile); }

        /// <summary>Writes the main image of the last scan (side A, or side B after SetMainImage(2)).</summary>
        public int ReformatImage(string inFile, int a, int b, string outFile)
        {
            string file = CardScanner.MainImage == 2 ? CardScanner.BackFile : CardScanner.FrontFile;
            return file == null ? CardScanner.NoScanner : CardScanner.Rotate(file, 0, outFile);
        }
    }

    /// <summary>ID card OCR: the fields of the last detected card after RefreshData.</summary>
    public class IdDataClass
    {
        protected Dictionary<string, string> fields;
        protected string F(string key) { return CardScanner.Field(fields, key); }

        public int InitLibrary(string licenseKey) { return CardScanner.LicenseRefused; }
        public int RefreshData() { fields = CardScanner.Fields; return fields == null ? CardScanner.NotRecognised : 0; }
        public int GetFaceImage(string inFile, string outFaceFile, int stateId) { return CardScanner.Face(outFaceFile); }

        public string Name { get { return F("Name"); } }
        public string NameFirst { get { return F("NameFirst"); } }
        public string NameMiddle { get { return F("NameMiddle"); } }
        public string NameLast { get { return F("NameLast"); } }
        public string NameSuffix { get { return F("NameSuffix"); } }
        public string license { get { return F("license"); } }
        /// <summary>The text file holds MM-dd-yyyy; this library reports MM-dd-yy.</summary>
        public string DateOfBirth { get { string d = F("DateOfBirth"); return d.Length == 10 ? d.Remove(6, 2) : d; } }
        public string IssueDate { get { return F("IssueDate"); } }
        public string ExpirationDate { get { return F("ExpirationDate"); } }
        public string Eyes { get { return F("Eyes"); } }
        public string Hair { get { return F("Hair"); } }
        public string Height { get { return F("Height"); } }
        public string Weight { get { return F("Weight"); } }
        public string Address { get { return F("Address"); } }
        public string Address2 { get { return F("Address2"); } }
        public string City { get { return F("City"); } }
        public string Zip { get { return F("Zip"); } }
        public string State { get { return F("State"); } }
        public string County { get { return F("County"); } }
        public string Class { get { return F("Class"); } }
        public string Restriction { get { return F("Restriction"); } }
        public string Sex { get { return F("Sex"); } }
    }

    /// <summary>Barcode reader: a card whose text file has a Barcode line yields the same fields from the barcode.</summary>
    public class CBarCodeClass : IdDataClass
    {
        public new int RefreshData()
        {
            fields = CardScanner.Field(CardScanner.Fields, "Barcode").Length > 0 ? CardScanner.Fields : null;
            return fields == null ? CardScanner.NotRecognised : 0;
        }
        public int GetRawData(out string raw) { raw = F("Barcode"); return raw.Length; }
    }
}

// Stand-in for the CSSN medical (insurance card) OCR library NetMedicSdkCOM. It reads the fields
// of the last scan from the text file beside the front image (see NetScanW.CardScanner), keys as the
// properties below without "prop" (NameFirst, PlanProvider, MemberID, AddressStreet, ...).
// InitSdk refuses every key with a licence error code.
using NetScanW;

namespace NetMedicSdkCOM
{
    public class MedClass
    {
        string F(string key) { return CardScanner.Field(CardScanner.Fields, key); }
        int Count(string key) { return F(key).Length > 0 ? 1 : 0; }

        public int InitSdk(string licenseKey) { return CardScanner.LicenseRefused; }
        public int UnInitSdk() { return 0; }
        public int ProcessMedical(string fileA, string fileB, int flag)
        {
            return CardScanner.FrontFile == null || CardScanner.Fields == null ? CardScanner.NotRecognised : 0;
        }

        public int PropFrontSide { get { return CardScanner.Number("FrontSide"); } }
        public int propAddressTotalItems { get { return Count("AddressStreet"); } }
        public int propWebTotalItems { get { return Count("Web"); } }
        public int propEmailTotalItems { get { return Count("Email"); } }
        public int propTelTotalItems { get { return Count("Tel"); } }
        public int PropDeductibleTotalItems { get { return Count("Deductible"); } }
        public int propPlanCodeTotalItems { get { return Count("PlanCode"); } }
        public string propNameFirst { get { return F("NameFirst"); } }
        public string propNameMiddle { get { return F("NameMiddle"); } }
        public string propNameLast { get { return F("NameLast"); } }
        public string propPlanProvider { get { return F("PlanProvider"); } }
        public string propPlanType { get { return F("PlanType"); } }
        public string propMemberID { get { return F("MemberID"); } }
        public string propGroupNumber { get { return F("GroupNumber"); } }
        public string propCopayOV { get { return F("CopayOV"); } }
        public string propCopaySP { get { return F("CopaySP"); } }
        public string propCopayUC { get { return F("CopayUC"); } }
        public string get_propAddressStreet(int i) { return F("AddressStreet"); }
        public string get_propAddressCity(int i) { return F("AddressCity"); }
        public string get_propAddressState(int i) { return F("AddressState"); }
        public string get_propAddressZip(int i) { return F("AddressZip"); }
    }
}

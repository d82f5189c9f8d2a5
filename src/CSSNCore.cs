/*
 * The CSSN card-scanning SDK's shared settings: the licence key that every SDK library is
 * initialised with. CSSNScanner sets it before a scan.
 */
namespace cyviRix.Prm.AddIns
{
    public static class CSSNCore
    {
        public static string LicenseKey { get; set; }
    }
}

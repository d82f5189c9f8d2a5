/*
 * Declares result codes for scanner operations.
 */
namespace cyviRix.Prm.AddIns
{
    /// <summary>
    /// Every failure code is negative, and the two normal results are 0 and 1, so a sign test
    /// separates success from failure. Codes that are not declared can still be cast to this type.
    /// </summary>
    public enum ScanResult
    {
        GeneralError = -999,
        TwainNotInstalled = -204,
        CannotOpenTwain = -203,
        ScannerInUse2 = -202,
        ScannerInUse = -201,
        LicenseDoesNotMatch = -22,
        LicenseInvalid = -21,
        LicenseExpired = -20,
        ScannerInUseByOtherApp = -19,
        ScannerNotInitialized = -18,
        UnloadFailed = -17,
        ImageConversion = -16,
        ScannerBusy = -15,
        DriverNotFound = -14,
        AlreadyInitialized = -13,
        OutOfMemory = -12,
        PortInUse = -11,
        FileIO = -10,
        DeviceJammed = -9,
        NoDocument = -8,
        ScanAborted = -7,
        PaperFedError = -6,
        HardwareErro = -5,
        ScannerNotFound = -4,
        scanCancelled = -3,
        ScannerDisconnected = -2,
        ScannerNotValid = -1,
        Normal2 = 0,
        Normal = 1,
    }
}

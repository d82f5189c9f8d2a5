using Midmark.IQconnect.Models;

    public class DeviceReportDTO : DeviceReportInfo
    {
        public byte[] ReportData { get; set; }
        public ReportFormat ReportFormat { get; set; }
    }

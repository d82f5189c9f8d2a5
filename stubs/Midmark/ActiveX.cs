// Stand-in for the Midmark version-8 ActiveX controls (ECG, spirometry, ERC review, ECG serial compare,
// spirometry trend, Holter) as their Ax wrappers. Mono cannot host ActiveX, so each is a plain control.
// A test's data comes from the device file named by MIDMARK_REPORTS (see DeviceData); the controls
// answer 0 for success and a non-zero code for an error, as the controls do.
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Midmark.IQconnect;

namespace Midmark.IQconnect {
	/// <summary>What the Ax wrappers share: designer state and initialisation.</summary>
	public class MidmarkAxControl : Control, ISupportInitialize {
		public const int NotConnected = 1, InvalidKey = 2, NoReport = 3;
		public AxHost.State OcxState { get; set; }
		public void BeginInit() { }
		public void EndInit() { }
		protected static byte[] Bytes(object o) { return o as byte[]; }
	}
}

namespace AxECGACTIVEXLib {
	public class AxECGActiveX : MidmarkAxControl {
		byte[] ecgReport, rrReport;
		public event EventHandler ECGReportReady, RRReportReady, ECGEnding;

		public int SetPatientData(string last, string first, string middle, string patientId, string dob, int sex) { return 0; }
		public void SetTechnicianName(string name) { }
		public void SetInstitutionName(string name) { }
		public int SetBloodPressure(int systolic, int diastolic) { return 0; }
		public int SetWeightHeightInEnglishUnit(double pounds, double inches) { return 0; }

		/// <summary>Starts the recording; the control's start key is a vendor licence key, which the stand-in refuses.</summary>
		public int StartECG(string key) { return InvalidKey; }

		public int GetECGReportLength() { return ecgReport?.Length ?? 0; }
		public object GetECGReportToMemory() { return ecgReport; }
		public int GetRRReportLength() { return rrReport?.Length ?? 0; }
		public object GetRRReportToMemory() { return rrReport; }
	}
}

namespace AxSPIROACTIVEXLib {
	public class AxSpiroActiveX : MidmarkAxControl {
		byte[] report;
		public event EventHandler SpiroEnding, SpiroReportReady, RequestSensorCalibration, CalReportReady;

		public int SetPatientData(string last, string first, string middle, string patientId, string dob, int gender, float weightKg, float heightCm, int ethnic, int age) { return 0; }
		public void SetPatSmokingHistory(int smoker, int cigarettes, int since, int quit, int quitSince) { }
		public void SetTechnicianName(string name) { }
		public void SetInstNameAddress(string name, string address) { }
		public void StartInPreBd() { }
		public void NoCalReport() { }
		public int GetSensorSerialNumber() { return 0; }
		public int GetCalReportToFile(string file) { return NoReport; }
		public int SetCalReportFromFile(string file) { return File.Exists(file) ? 0 : NoReport; }

		/// <summary>An earlier session's report: the next test's results are added to it.</summary>
		public int SetSpiroReportDirect(object data) { report = Bytes(data); return 0; }

		/// <summary>Runs the session: the spirometer's report (after any earlier one), then the end.</summary>
		public int StartSpiro() {
			var captured = DeviceData.First("Spiro");
			if (captured == null) return NotConnected;
			report = report == null ? captured.ReportData : DeviceData.Review(report, System.Text.Encoding.UTF8.GetString(captured.ReportData));
			SpiroReportReady?.Invoke(this, EventArgs.Empty);
			SpiroEnding?.Invoke(this, EventArgs.Empty);
			return 0;
		}

		public int GetSpiroReportToFile(string file) {
			if (report == null) return NoReport;
			File.WriteAllBytes(file, report);
			return 0;
		}
	}
}

namespace AxERCACTIVEXLib {
	/// <summary>
	/// The ECG/spirometry report viewer: a review raises the request the device data names (the event of the
	/// viewer's button the reviewer clicks), then adds the reviewer's text from the device data.
	/// </summary>
	public class AxERCActiveX : MidmarkAxControl {
		byte[] report;
		public event EventHandler ReviewEnding, ReportDataChanged, DoSpiroPost, ReturnToSpiroTest, RequestSerialCompare, RequestSpiroTrending;

		public int SetReportDataDirect(object data) { report = Bytes(data); return report == null ? NoReport : 0; }
		public void SetPermissions(sbyte view, sbyte edit, sbyte print, sbyte export) { }
		public void EnableSerialCompare() { }

		public int StartReview() {
			if (report == null) return NoReport;
			DeviceData data = DeviceData.Load();
			if (!string.IsNullOrEmpty(data?.Request)) (typeof(AxERCActiveX).GetField(data.Request, BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(this) as EventHandler)?.Invoke(this, EventArgs.Empty);
			string text = data?.ReviewText;
			if (!string.IsNullOrEmpty(text)) {
				report = DeviceData.Review(report, text);
				ReportDataChanged?.Invoke(this, EventArgs.Empty);
			}
			ReviewEnding?.Invoke(this, EventArgs.Empty);
			return 0;
		}

		public void EndReview() { }

		public void GetReportDataToFile(string file) { File.WriteAllBytes(file, report ?? new byte[0]); }
	}
}

namespace AxECGSERIALXLib {
	/// <summary>The ECG serial compare: the reports it is given, compared when displayed.</summary>
	public class AxEcgSerialX : MidmarkAxControl {
		readonly System.Collections.Generic.List<byte[]> reports = new System.Collections.Generic.List<byte[]>();
		public void ClearReports() { reports.Clear(); }
		public int AddEcgReportFromMemory(object data) { if (Bytes(data) == null) return NoReport; reports.Add(Bytes(data)); return 0; }
		public int DisplayEcgSerialReport() { return reports.Count > 0 ? 0 : NoReport; }
	}
}

namespace AxSPIROTRENDXLib {
	public class AxSpiroTrendX : MidmarkAxControl {
		int reports;
		public int AddSpiroReportFromMemory(object data) { if (Bytes(data) == null) return NoReport; reports++; return 0; }
		public int DisplayTrendReport(int bestPreBd) { return reports > 0 ? 0 : NoReport; }
	}
}

namespace AxHOLTERANALYSTXLib {
	public class AxHolterAnalystX : MidmarkAxControl { }
}

namespace AxHOLTERREVIEWXLib {
	public class AxHolterReviewX : MidmarkAxControl { }
}

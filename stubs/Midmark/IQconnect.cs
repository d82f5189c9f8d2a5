// Stand-in for the Midmark IQconnect EMR SDK, version 10 (MidmarkIQconnectEMRSDK.dll: Midmark.IQconnect
// and Midmark.IQconnect.Models). The devices (IQecg, IQspiro, IQholter, IQvitals) are not rebuilt: what a
// device would capture is read from the file named by MIDMARK_REPORTS (see DeviceData). With the variable
// unset no device plug-in is installed. Reports kept for a test or review live in memory, per process.
using System;
using System.Collections.Generic;
using System.Linq;
using Midmark.IQconnect.Models;

namespace Midmark.IQconnect.Models {
	public enum Sex { NotKnown, Male, Female }

	public enum Race { NotApplicable, AsianAmerican, HispanicAmerican, Caucasian, AfricanAmerican, PacificIslander, NativeAmerican, Other }

	/// <summary>Both spellings are used by callers; they name the same format.</summary>
	public enum ReportFormat { Native = 0, NATIVE = 0, PDF = 1 }

	[Serializable]
	public class PatientInfo {
		public string LastName { get; set; }
		public string FirstName { get; set; }
		public string MiddleName { get; set; }
		public string PatientId { get; set; }
		public DateTime DOB { get; set; }
		public Sex PatientSex { get; set; }
		public Race PatientRaceCode { get; set; }
		public int SystolicBP { get; set; }
		public int DiastolicBP { get; set; }
		public float HeightInInches { get; set; }
		public float WeightInLb { get; set; }
		public float HeightInCm { get; set; }
		public float WeightInKg { get; set; }
		public int SmokingQuantity { get; set; }
		public int SmokingStartYear { get; set; }
		public int SmokingQuitYear { get; set; }
	}

	[Serializable]
	public class ReportInfo {
		public string Technician { get; set; }
	}

	[Serializable]
	public class DeviceInfo {
		public Guid DeviceId { get; set; }
		public string Name { get; set; }
	}

	[Serializable]
	public class DeviceReportInfo {
		public string ReportId { get; set; }
		public string ReportType { get; set; }
		public Guid DeviceId { get; set; }
		public DateTime CreateDate { get; set; }
		public bool Archived { get; set; }
		public string DiscreteData { get; set; }
	}

	[Serializable]
	public class DeviceReport : DeviceReportInfo {
		public byte[] ReportData { get; set; }
		public ReportFormat ReportFormat { get; set; }

		internal DeviceReport Copy() { return (DeviceReport)MemberwiseClone(); }
	}

	/// <summary>The SDK's report store: reports saved by id, and the "list" data file of reports handed to a test or review.</summary>
	public class ReportManager {
		internal static readonly Dictionary<string, DeviceReport> Reports = new Dictionary<string, DeviceReport>();
		internal static readonly List<string> List = new List<string>();

		/// <summary>Saves the report; with reportId "list" it is also put on the list. reportId comes back as the report's id.</summary>
		public void SaveReport(DeviceReport report, ref string reportId) {
			if (string.IsNullOrEmpty(report.ReportId)) report.ReportId = Guid.NewGuid().ToString();
			Reports[report.ReportId] = report.Copy();
			if (reportId == "list" && !List.Contains(report.ReportId)) List.Add(report.ReportId);
			else reportId = report.ReportId;
		}

		public IEnumerable<DeviceReportInfo> GetReportList(string json = "") {
			return List.Where(Reports.ContainsKey).Select(id => (DeviceReportInfo)Reports[id].Copy()).ToList();
		}

		public DeviceReport GetReport(string reportId, string format) {
			return Reports.TryGetValue(reportId, out DeviceReport report) ? report.Copy() : null;
		}

		/// <summary>Deletes a saved data file: "list" empties the list, any other id removes that report.</summary>
		public void DeleteDataFile(string reason, string id) {
			if (id == "list") List.Clear();
			else Reports.Remove(id);
		}
	}
}

namespace Midmark.IQconnect {
	public static class EMRSDK {
		public delegate void ReportReady(DeviceReport devRpt);
		public delegate void EndTest();
		public delegate void ReviewEnding();

		public static event ReportReady evReportReady;
		public static event EndTest evEndTest;
		public static event ReviewEnding evReviewEnding;

		public static string PlugInsFolder { get; set; }
		public static string ReportManagersFolder { get; set; }

		/// <summary>Starts the SDK; which device plug-ins it finds follows the device data.</summary>
		public static bool Initialize() { return true; }

		/// <summary>The plug-ins of the devices that the device data names.</summary>
		public static IEnumerable<DeviceInfo> GetInstalledDevices(bool refresh = true) {
			DeviceData data = DeviceData.Load();
			if (data == null) return new DeviceInfo[0];
			return data.Devices.Select(name => new DeviceInfo { DeviceId = DeviceData.DeviceIds[name], Name = name }).ToList();
		}

		/// <summary>Runs the device's test: each report it captures is raised by evReportReady, then evEndTest.</summary>
		public static void StartTest(Guid deviceId, PatientInfo patient, ReportInfo report = null, object options = null) {
			DeviceData data = DeviceData.Load();
			string device = DeviceData.DeviceIds.FirstOrDefault(d => d.Value == deviceId).Key;
			if (data != null && device != null) {
				foreach (DeviceReport captured in data.Reports(device)) {
					captured.DeviceId = deviceId;
					Reports.SaveReport(captured, ref unused);
					evReportReady?.Invoke(captured);
				}
			}
			evEndTest?.Invoke();
		}

		static string unused;
		static readonly ReportManager Reports = new ReportManager();

		public static ReportManager GetReportManager(ReportFormat format) { return Reports; }

		public static byte[] ExportReport(string reportId, string format) {
			return Reports.GetReport(reportId, format)?.ReportData;
		}

		/// <summary>Opens a saved report for review: the reviewer's text from the device data is added to it, the report is raised by evReportReady and kept, then evReviewEnding.</summary>
		public static void ReportReview(PatientInfo patient, Guid reportUid, object options = null) {
			DeviceReport report = Reports.GetReport(reportUid.ToString(), "NATIVE");
			if (report != null) {
				report.ReportData = DeviceData.Review(report.ReportData, DeviceData.Load()?.ReviewText);
				Reports.SaveReport(report, ref unused);
				evReportReady?.Invoke(report);
			}
			evReviewEnding?.Invoke();
		}
	}
}

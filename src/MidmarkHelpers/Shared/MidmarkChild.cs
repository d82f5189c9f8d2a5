// The body shared by the Midmark helper programs (MidmarkECG.exe, MidmarkSpiro.exe, MidmarkVitals.exe)
// that ECGHelper, SpiroHelper and VitalsHelper start as "<map name> <mode>". The parent has written its
// inputs into the named memory map as length-prefixed JSON strings; the helper reads them in order, runs
// the test or review through the Midmark SDK and writes its replies right after the inputs, where the
// parent reads them once the helper has exited.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Windows.Forms;
using Midmark.IQconnect;
using Midmark.IQconnect.Models;
using Newtonsoft.Json;

namespace cyviRix.Prm.AddIns.MidmarkHelpers {
	static class MidmarkChild {
		/// <summary>Opens the parent's map, runs the mode on its inputs and writes the replies after them.</summary>
		public static int Serve(string[] args, Func<string, BinaryReader, string[]> run) {
			if (args.Length < 2) {
				Console.Error.WriteLine("usage: <map name> <mode>");
				return 2;
			}
			try {
				using (MemoryMappedFile map = MemoryMappedFile.OpenExisting(args[0]))
				using (MemoryMappedViewStream stream = map.CreateViewStream()) {
					BinaryReader reader = new BinaryReader(stream);
					string[] replies = run(args[1], reader);
					BinaryWriter writer = new BinaryWriter(stream);
					foreach (string reply in replies) writer.Write(reply);
					writer.Flush();
				}
				return 0;
			} catch (Exception ex) {
				Console.Error.WriteLine(ex);
				return 1;
			}
		}

		static T Read<T>(BinaryReader reader) { return JsonConvert.DeserializeObject<T>(reader.ReadString()); }

		/// <summary>Test: earlier reports, patient, report info, device id. Replies: the new report, the report list.</summary>
		public static string[] Test(BinaryReader reader) {
			List<DeviceReport> history = Read<List<DeviceReport>>(reader);
			PatientInfo patient = Read<PatientInfo>(reader);
			ReportInfo reportInfo = Read<ReportInfo>(reader);
			Guid deviceId = Read<Guid>(reader);
			return Session(deviceId, history, () => EMRSDK.StartTest(deviceId, patient, reportInfo));
		}

		/// <summary>Display: earlier reports (the shown one among them), patient, the shown report's id. Replies: the reviewed report, the report list.</summary>
		public static string[] Review(BinaryReader reader, Guid deviceId) {
			List<DeviceReport> history = Read<List<DeviceReport>>(reader);
			PatientInfo patient = Read<PatientInfo>(reader);
			Guid reportUid = Read<Guid>(reader);
			return Session(deviceId, history, () => EMRSDK.ReportReview(patient, reportUid));
		}

		/// <summary>ImportCar: the .car file (base64) and two flags. The recording becomes an ECG report, opened for review.</summary>
		public static string[] ImportCar(BinaryReader reader, Guid deviceId) {
			byte[] car = Convert.FromBase64String(reader.ReadString());
			reader.ReadBoolean();
			reader.ReadBoolean();
			DeviceReport report = new DeviceReport { ReportId = Guid.NewGuid().ToString(), ReportType = "ECG", DeviceId = deviceId, CreateDate = DateTime.Now, ReportFormat = ReportFormat.Native, ReportData = car };
			return Session(deviceId, new List<DeviceReport> { report }, () => EMRSDK.ReportReview(null, Guid.Parse(report.ReportId)));
		}

		/// <summary>Vitals: the device id. Reply: the spot-vitals report, or "" when none came.</summary>
		public static string[] Vitals(BinaryReader reader) {
			Guid deviceId = Read<Guid>(reader);
			return new[] { Session(deviceId, new List<DeviceReport>(), () => EMRSDK.StartTest(deviceId, null, null, null))[0] };
		}

		/// <summary>
		/// Puts the earlier reports on the SDK's report list, runs the test or review until it ends and
		/// answers with the first report it raised and the list as the SDK now holds it. A device whose
		/// plug-in is not installed answers nothing.
		/// </summary>
		static string[] Session(Guid deviceId, List<DeviceReport> history, Action start) {
			if (!EMRSDK.GetInstalledDevices().Any(d => d.DeviceId == deviceId)) return new[] { "", "" };
			ReportManager manager = EMRSDK.GetReportManager(ReportFormat.NATIVE);
			string listId = "list";
			foreach (DeviceReport report in history ?? new List<DeviceReport>()) {
				string reportId = "";
				manager.SaveReport(report, ref listId);
				report.ReportData = EMRSDK.ExportReport(report.ReportId, ReportFormat.NATIVE.ToString());
				manager.SaveReport(report, ref reportId);
			}

			List<DeviceReport> raised = new List<DeviceReport>();
			bool done = false;
			EMRSDK.ReportReady ready = r => raised.Add(r);
			EMRSDK.EndTest ended = () => done = true;
			EMRSDK.ReviewEnding reviewed = () => done = true;
			EMRSDK.evReportReady += ready;
			EMRSDK.evEndTest += ended;
			EMRSDK.evReviewEnding += reviewed;
			try {
				start();
				while (!done) Application.DoEvents();
			} finally {
				EMRSDK.evReportReady -= ready;
				EMRSDK.evEndTest -= ended;
				EMRSDK.evReviewEnding -= reviewed;
			}

			List<DeviceReport> list = manager.GetReportList().Select(r => manager.GetReport(r.ReportId, "NATIVE")).ToList();
			manager.DeleteDataFile("Clear list", "list");
			DeviceReport first = raised.FirstOrDefault(r => r.ReportData != null && r.ReportData.Length > 0);
			return new[] { first == null ? "" : JsonConvert.SerializeObject(first), JsonConvert.SerializeObject(list) };
		}
	}
}

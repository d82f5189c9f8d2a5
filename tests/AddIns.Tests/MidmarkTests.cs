using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using cyviRix.Prm.AddIns;
using cyviRix.Prm.AddIns.AcquisitionDevices.Midmark.MidmarkSpiro;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using Midmark.IQconnect;
using Midmark.IQconnect.Models;
using Neo.Core;
using Xunit;

namespace AddIns.Tests {
	/// <summary>
	/// The Midmark add-ins behind their licence checks: the devices' data comes from a MIDMARK_REPORTS file
	/// made here, the SDK version is set as the installed files would set it.
	/// </summary>
	public class MidmarkTests : IDisposable {
		const string Devices = @"<MidmarkDevices>
  <Report Device='ECG' Type='ECG' Text='ECG 12-lead'><DiscreteData><Data><Datum Name='HR'>72</Datum></Data></DiscreteData></Report>
  <Report Device='Spiro' Type='Spiro' Text='FVC 4.1'/>
  <Report Device='Holter' Type='Holter' Text='Holter 24h'/>
  <Report Device='Vitals' Type='Vitals'><DiscreteData><Data><Datum Name='Systolic'>118</Datum><Datum Name='Diastolic'>76</Datum><Datum Name='Pulse'>64</Datum><Datum Name='TempInF'>98.6</Datum><Datum Name='Weight'>176</Datum><Datum Name='WeightUnits'>LB</Datum><Datum Name='RespRate'>14</Datum></Data></DiscreteData></Report>
  <Review>Reviewed: normal</Review>
</MidmarkDevices>";

		readonly string folder = Path.Combine(Path.GetTempPath(), "midmark-" + Guid.NewGuid());
		readonly ObjectContext context = new ObjectContext();
		readonly Form parent = new Form();

		public MidmarkTests() {
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "devices.xml"), Devices);
			Environment.SetEnvironmentVariable("MIDMARK_REPORTS", Path.Combine(folder, "devices.xml"));
			Installed(MidmarkUtil.MidmarkVersion.Version10);
		}

		public void Dispose() {
			Environment.SetEnvironmentVariable("MIDMARK_REPORTS", null);
			Environment.SetEnvironmentVariable("MIDMARK_VSM", null);
			parent.Dispose();
			Directory.Delete(folder, true);
		}

		static void Installed(MidmarkUtil.MidmarkVersion version) {
			typeof(MidmarkUtil).GetField("version", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, version);
		}

		Visit NewVisit(int race = 3, double kg = 80, double cm = 180) {
			Person person = context.Add(new Person { LastName = "Doe", FirstName = "Jane", Birthdate = new DateTime(1960, 5, 1), Gender = new ListGender { ANSICode = "F" }, PrimaryRace = new ListRace { MidmarkCode = race } });
			Patient patient = context.Add(new Patient { Person = person, ExternalID = "1001" });
			return context.Add(new Visit { Patient = patient, Vital = new VitalInfo { WeightKgs = kg, HeightCms = cm } });
		}

		Attachment Stored(Patient patient, string extension, string text, DateTime date) {
			return context.Add(new Attachment { FileName = text, PersonUid = patient.PersonUid, FileExtension = extension, AttachmentContentType = extension, AttachmentData = Encoding.UTF8.GetBytes(text), FileDate = date, IntermediateData = "<Data/>" });
		}

		/// <summary>The device file names the request the reviewer makes in the v8 viewer.</summary>
		void Requests(string request) {
			Installed(MidmarkUtil.MidmarkVersion.Version8);
			File.WriteAllText(Path.Combine(folder, "devices.xml"), Devices.Replace("</MidmarkDevices>", "<Request>" + request + "</Request></MidmarkDevices>"));
		}

		static void AssertJpegThumbnail(IAddIn_AttachmentInfo info) {
			Assert.Equal("jpg", info.thumbnailContentType);
			Assert.Equal(new byte[] { 0xFF, 0xD8 }, info.thumbnailBuffer.Take(2).ToArray());
		}

		[Fact]
		public void EcgReportsBecomeAttachmentsWithThumbnailsAndOtherReportsAreSkipped() {
			object helper = Activator.CreateInstance(typeof(MidmarkUtil).Assembly.GetType("cyviRix.Prm.AddIns.ECGHelper"));
			helper.GetType().GetProperty("attachmentInfos").SetValue(helper, new ArrayList());
			foreach (string type in new[] { "ECG", "Rhythm", "Spiro" })
				Ui.Call(helper, "ECGReportReady", new DeviceReport { ReportType = type, ReportData = Encoding.UTF8.GetBytes(type), DiscreteData = "<" + type + "/>" });
			Ui.Call(helper, "ECGReportReady", new DeviceReport { ReportType = "ECG", ReportData = new byte[0] });

			IAddIn_AttachmentInfo[] infos = ((ArrayList)helper.GetType().GetProperty("attachmentInfos").GetValue(helper)).Cast<IAddIn_AttachmentInfo>().ToArray();
			Assert.Equal(new[] { "ECG Report .midmark_ecg ECG <ECG/>", "RR Report .midmark_ecg Rhythm <Rhythm/>" }, infos.Select(i => i.filename + " " + i.contentType + " " + Encoding.UTF8.GetString(i.buffer) + " " + i.DiscreteData));
			foreach (IAddIn_AttachmentInfo info in infos) AssertJpegThumbnail(info);
		}

		[Fact]
		public void HolterTestGivesTheHolterReport() {
			MidmarkHolter holter = new MidmarkHolter();
			holter.Init(new ListAddIn { Name = "Midmark Holter" }, parent);
			holter.Visit = NewVisit();
			EMRSDK.ReportReady ready = (EMRSDK.ReportReady)Delegate.CreateDelegate(typeof(EMRSDK.ReportReady), holter, "HolterReportReady");
			EMRSDK.evReportReady += ready;
			try { EMRSDK.StartTest(MidmarkUtil.holterId, new PatientInfo { LastName = "Doe" }, new ReportInfo { Technician = "tech" }); }
			finally { EMRSDK.evReportReady -= ready; }

			IAddIn_AttachmentInfo info = (IAddIn_AttachmentInfo)typeof(MidmarkHolter).GetField("attachmentInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(holter);
			Assert.Equal("Holter Report .midmark_holter Holter 24h", info.filename + " " + info.contentType + " " + Encoding.UTF8.GetString(info.buffer));
			AssertJpegThumbnail(info);
		}

		[Fact]
		public void SpirometryTestReturnsTheReportOnBothVersionsAndAddsThePostSessionToAnEarlierReport() {
			Visit visit = NewVisit();
			using (MidmarkSpiroControl spiro = new MidmarkSpiroControl(parent)) {
				Assert.True(spiro.Start(visit.Patient, visit, true));
				Assert.Equal("FVC 4.1", Encoding.UTF8.GetString(spiro.Report));
			}
			Installed(MidmarkUtil.MidmarkVersion.Version8);
			using (MidmarkSpiroControl spiro = new MidmarkSpiroControl(parent)) {
				spiro.Report = Encoding.UTF8.GetBytes("pre-BD");
				Assert.True(spiro.Start(visit.Patient, visit, false));
				Assert.Equal("pre-BD" + Environment.NewLine + "FVC 4.1", Encoding.UTF8.GetString(spiro.Report));
			}
		}

		[Fact]
		public void SpirometryRefusesToStartWithoutRaceOrHeight() {
			Visit visit = NewVisit(race: 0, cm: 0);
			bool asked = false;
			Ui.WhenShown<Form>(f => { asked = true; f.Close(); }, "Data Missing");
			using (MidmarkSpiroControl spiro = new MidmarkSpiroControl(parent)) {
				Assert.False(spiro.Start(visit.Patient, visit, true));
				Assert.Null(spiro.Report);
			}
			Assert.True(asked);
		}

		[Fact]
		public void SpirometryPatientDataCarriesSexRaceBodyAndSmokingHistory() {
			Visit visit = NewVisit(race: 4, kg: 70.5, cm: 165);
			Guid smoking = new Guid("00000000-0000-0000-0000-000000000106");
			PatientHistory history = context.Add(new PatientHistory { PatientUid = visit.Patient.PersonUid, HistoryGroupUid = smoking, ActiveDate = DateTime.Today.AddDays(-1) });
			history.Details.Add(new PatientHistoryDetail { QuestionUid = new Guid("00000000-0000-0000-0000-000000000008"), AnswerName = "Former smoker" });
			history.Details.Add(new PatientHistoryDetail { QuestionUid = new Guid("00000000-0000-0000-0000-000000000010"), AnswerName = "20 or more" });
			history.Details.Add(new PatientHistoryDetail { QuestionUid = new Guid("00000000-0000-0000-0000-000000000009"), AnswerName = "15" });
			history.Details.Add(new PatientHistoryDetail { QuestionUid = new Guid("9D58EE9C-2471-4522-A7C4-9B9EBFAACE86"), AnswerName = DateTime.Today.AddYears(-4).ToShortDateString() });
			int year = DateTime.Now.Year;

			foreach (PatientInfo info in new[] { MidmarkSpiroV10.GetPatientInfo(visit.Patient, visit), MidmarkSpiroControl.GetPatientInfo(visit.Patient, visit) }) {
				Assert.Equal(Sex.Female, info.PatientSex);
				Assert.Equal(Race.AfricanAmerican, info.PatientRaceCode);
				Assert.Equal(new[] { 70.5f, 165f }, new[] { info.WeightInKg, info.HeightInCm });
				Assert.Equal(new[] { 20, 1960 + 15, year - 4 }, new[] { info.SmokingQuantity, info.SmokingStartYear, info.SmokingQuitYear });
			}

			history.ActiveDate = DateTime.Today.AddDays(5);
			history.Details[0].AnswerName = null;
			history.Details[1].AnswerName = null;
			history.Details[2].AnswerName = "1985";
			foreach (PatientInfo info in new[] { MidmarkSpiroV10.GetPatientInfo(visit.Patient, visit), MidmarkSpiroControl.GetPatientInfo(visit.Patient, visit) })
				Assert.Equal(new[] { 0, 1985, 0 }, new[] { info.SmokingQuantity, info.SmokingStartYear, info.SmokingQuitYear });

			history.Details[0].AnswerName = "Never smoker";
			history.Details[1].AnswerName = "none";
			history.Details[2].AnswerName = "";
			PatientInfo never = MidmarkSpiroV10.GetPatientInfo(visit.Patient, visit);
			Assert.Equal(new[] { 0, 0, 0 }, new[] { never.SmokingQuantity, never.SmokingStartYear, never.SmokingQuitYear });
		}

		[Fact]
		public void SexAndRaceCodes() {
			Assert.Equal(new[] { 1, 2, 0, 0 }, new[] { "M", "F", "U" }.Select(c => MidmarkUtil.GetSex(new ListGender { ANSICode = c })).Concat(new[] { MidmarkUtil.GetSex(null) }));
			Assert.Equal("Male Female NotKnown NotKnown", string.Join(" ", new[] { "M", "F", "U" }.Select(c => MidmarkUtil.ver10_GetSex(new ListGender { ANSICode = c })).Concat(new[] { MidmarkUtil.ver10_GetSex(null) })));
			Assert.Equal("NotApplicable AsianAmerican HispanicAmerican Caucasian AfricanAmerican PacificIslander NativeAmerican Other NotApplicable",
				string.Join(" ", Enumerable.Range(0, 9).Select(MidmarkUtil.GetRace)));
		}

		[Fact]
		public void EarlierReportIsTheNewestOtherOfThePatientWithTheSameExtension() {
			Patient patient = NewVisit().Patient, other = NewVisit().Patient;
			Attachment older = Stored(patient, ".midmark_spiro", "old", new DateTime(2020, 1, 1));
			Attachment newer = Stored(patient, ".midmark_spiro", "newer", new DateTime(2024, 1, 1));
			Attachment current = Stored(patient, ".midmark_spiro", "current", new DateTime(2025, 1, 1));
			Stored(patient, ".midmark_ecg", "ecg", new DateTime(2025, 6, 1));
			Stored(other, ".midmark_spiro", "other patient", new DateTime(2025, 6, 1));

			List<DeviceReport> reports = new List<DeviceReport>();
			MidmarkUtil.SelectAndSaveHistoricalReports(new IAddIn_AttachmentInfo { attachmentUid = current.AttachmentUid }, context, patient.PersonUid, ".midmark_spiro", reports, false);
			Assert.Equal(new[] { newer.AttachmentUid.ToString() + " Spiro newer True" }, reports.Select(r => r.ReportId + " " + r.ReportType + " " + Encoding.UTF8.GetString(r.ReportData) + " " + r.Archived));

			Assert.True(MidmarkUtil.SelectAttachments(null, context, patient.PersonUid, ".midmark_spiro", out Guid[] uids, false));
			Assert.Equal(new[] { current.AttachmentUid }, uids);
		}

		[Fact]
		public void SpotVitalsMapTheDevicesReadingsToVitalSigns() {
			MidmarkSpotVitals vitals = new MidmarkSpotVitals();
			vitals.Init(new ListAddIn { Name = "Midmark Spot Vitals" }, parent);
			object[] args = { null };
			Assert.True((bool)Ui.Call(vitals, "ver10_Import", args));
			VitalInfo v = (VitalInfo)args[0];
			Assert.Equal(new object[] { 118, 76, 64, 14, 37.0, 80.0 }, new object[] { v.Systolic, v.Diastolic, v.HeartRate, v.Respiration, Math.Round(v.TemperatureC, 1), Math.Round(v.WeightKgs, 1) });
			Assert.Equal(new[] { true, true, true, true, false, false }, new[] { v.ValidBP, v.ValidTemperature, v.ValidWeight, v.ValidRespiration, v.ValidSaturation, v.ValidHeight });
		}

		[Fact]
		public void DiscreteDataUnitsAndTheirPrecedence() {
			VitalInfoDtoMapper mapper = new VitalInfoDtoMapper();
			VitalInfo named = mapper.Map(new DeviceReport { DiscreteData = "<D><Datum Name='TempInC'>36.5</Datum><Datum Name='Temp'>100</Datum><Datum Name='TempUnits'>F</Datum><Datum Name='HeightInInches'>70</Datum><Datum Name='WeightInKg'>81</Datum><Datum Name='SpO2'>97</Datum><Datum Name='Pulse'></Datum></D>" });
			Assert.Equal(new object[] { 36.5, 177.8, 81.0, 97, false }, new object[] { named.TemperatureC, Math.Round(named.HeightCms, 1), named.WeightKgs, named.Saturation, named.ValidHeartRate });
			VitalInfo general = mapper.Map(new DeviceReport { DiscreteData = "<D><Datum Name='Temp'>38</Datum><Datum Name='TempUnits'>c</Datum><Datum Name='Height'>180</Datum><Datum Name='HeightUnits'>cm</Datum><Datum Name='Diastolic'>80</Datum></D>" });
			Assert.Equal(new object[] { 38.0, 180.0, 80, 0, true }, new object[] { general.TemperatureC, general.HeightCms, general.Diastolic, general.Systolic, general.ValidBP });
			VitalInfo unknown = mapper.Map(new DeviceReport { DiscreteData = "<D><Datum Name='Temp'>310</Datum><Datum Name='TempUnits'>K</Datum><Datum Name='Weight'>12</Datum><Datum Name='WeightUnits'>st</Datum><Datum Name='Height'>1.8</Datum><Datum Name='HeightUnits'>m</Datum></D>" });
			Assert.Equal(new[] { false, false, false }, new[] { unknown.ValidTemperature, unknown.ValidWeight, unknown.ValidHeight });

			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("tr-TR");
			try {
				VitalInfo local = mapper.Map(new DeviceReport { DiscreteData = "<D><Datum Name='TempInC'>36.5</Datum><Datum Name='WeightInKg'>81.5</Datum><Datum Name='Height'>70</Datum><Datum Name='HeightUnits'>in</Datum></D>" });
				Assert.Equal(new object[] { 36.5, 81.5, 177.8, true }, new object[] { local.TemperatureC, local.WeightKgs, Math.Round(local.HeightCms, 1), local.ValidHeight });
			}
			finally { CultureInfo.CurrentCulture = culture; }
		}

		[Fact]
		public void HelperProgramsStartFromTheAddInFolderWhateverTheCurrentFolder() {
			string current = Directory.GetCurrentDirectory();
			Directory.SetCurrentDirectory(folder);
			try {
				foreach (Type helper in new[] { typeof(MidmarkUtil).Assembly.GetType("cyviRix.Prm.AddIns.ECGHelper"), typeof(SpiroHelper), typeof(cyviRix.Prm.AddIns.AcquisitionDevices.Midmark.MidmarkVitals.VitalsHelper) })
					using (System.Diagnostics.Process process = (System.Diagnostics.Process)Ui.Call(Activator.CreateInstance(helper), "CreateProcess", "midmarkNoMemFile", "Test")) {
						Assert.True(process.Start());
						bool exited = process.WaitForExit(60000);
						if (!exited) process.Kill();  // it writes to the test run's own output, which stays open while it runs
						Assert.True(exited);
						Assert.Equal(1, process.ExitCode);
					}
			}
			finally { Directory.SetCurrentDirectory(current); }
		}

		[Fact]
		public void DisplayReviewsTheReportAndSavesItBackToTheAttachment() {
			Visit visit = NewVisit();
			Attachment stored = Stored(visit.Patient, ".midmark_holter", "Holter 1", DateTime.Today);
			MidmarkHolter holter = new MidmarkHolter();
			holter.Init(new ListAddIn(), parent);
			holter.Visit = visit;
			IAddIn_AttachmentInfo info = new IAddIn_AttachmentInfo { attachmentUid = stored.AttachmentUid, contentType = ".midmark_holter", buffer = stored.AttachmentData };
			holter.Display(ref info, false, out bool modified);
			string reviewed = "Holter 1" + Environment.NewLine + "Reviewed: normal";
			Assert.True(modified);
			Assert.Equal(reviewed, Encoding.UTF8.GetString(info.buffer));
			Assert.Equal(reviewed, Encoding.UTF8.GetString(stored.AttachmentData));

			Installed(MidmarkUtil.MidmarkVersion.Version8);
			MidmarkECG ecg = new MidmarkECG();
			ecg.Init(new ListAddIn(), parent);
			IAddIn_AttachmentInfo ecgInfo = new IAddIn_AttachmentInfo { contentType = ".midmark_ecg", buffer = Encoding.UTF8.GetBytes("ECG 1") };
			ecg.Display(ref ecgInfo, false, out modified);
			Assert.True(modified);
			Assert.Equal("ECG 1" + Environment.NewLine + "Reviewed: normal", Encoding.UTF8.GetString(ecgInfo.buffer));
		}

		[Fact]
		public void EcgReviewComparesThePickedEcgsOfThePatient() {
			Requests("RequestSerialCompare");
			Visit visit = NewVisit();
			foreach (string ecg in new[] { "ECG 1", "ECG 2", "ECG 3" }) Stored(visit.Patient, ".midmark_ecg", ecg, DateTime.Today);
			Stored(visit.Patient, ".midmark_spiro", "Spiro 1", DateTime.Today);
			Stored(NewVisit().Patient, ".midmark_ecg", "Other ECG", DateTime.Today);
			ListProductParameter multiSelect = context.Add(new ListProductParameter { ParameterName = "MidmarkMultiSelectCompare" });
			string[] listed = null;
			List<byte[]> compared = null;
			Ui.WhenShown<FormFind>(find => {
				ListBox rows = Ui.All(find).OfType<ListBox>().Single();
				listed = rows.Items.Cast<string>().ToArray();
				rows.SetSelected(rows.Items.IndexOf("ECG 3"), true);
				rows.SetSelected(rows.Items.IndexOf("ECG 1"), true);
				find.AcceptButton.PerformClick();
			});
			parent.ControlAdded += (s, e) => { if (e.Control is AxECGSERIALXLib.AxEcgSerialX serial) compared = (List<byte[]>)Ui.Field(serial.GetType(), "reports").GetValue(serial); };
			try {
				MidmarkECG ecg = new MidmarkECG();
				ecg.Init(new ListAddIn(), parent);
				ecg.Visit = visit;
				IAddIn_AttachmentInfo info = new IAddIn_AttachmentInfo { contentType = ".midmark_ecg", buffer = Encoding.UTF8.GetBytes("ECG 4") };
				ecg.Display(ref info, false, out bool modified);
				Assert.Equal(new[] { "ECG 1", "ECG 2", "ECG 3" }, listed.OrderBy(n => n));
				Assert.Equal(new[] { "ECG 1", "ECG 3" }, compared.Select(Encoding.UTF8.GetString).OrderBy(r => r));

				context.All<Attachment>().Single(a => a.FileName == "ECG 2").AttachmentData = null;
				string error = null;
				Ui.WhenShown<FormFind>(find => {
					ListBox rows = Ui.All(find).OfType<ListBox>().Single();
					rows.SetSelected(rows.Items.IndexOf("ECG 2"), true);
					find.AcceptButton.PerformClick();
				});
				Ui.WhenShown<Form>(box => { error = Ui.MessageText(box); box.Close(); }, "Error");
				ecg.Display(ref info, false, out modified);
				Assert.Contains("AddEcgReportFromMemory", error);
			}
			finally { multiSelect.Delete(); }
		}

		[Fact]
		public void SpirometryReviewRunsThePostSessionItRequestsUnlessReadOnly() {
			Requests("DoSpiroPost");
			MidmarkSpiro spiro = new MidmarkSpiro();
			spiro.Init(new ListAddIn(), parent);
			spiro.Visit = NewVisit();
			IAddIn_AttachmentInfo info = new IAddIn_AttachmentInfo { contentType = ".midmark_spiro", buffer = Encoding.UTF8.GetBytes("FVC 3.9") };
			spiro.Display(ref info, false, out bool modified);
			Assert.True(modified);
			Assert.Equal(string.Join(Environment.NewLine, "FVC 3.9", "FVC 4.1", "Reviewed: normal"), Encoding.UTF8.GetString(info.buffer));

			string refusal = null;
			Ui.WhenShown<Form>(box => { refusal = Ui.MessageText(box); box.Close(); }, "");
			info.buffer = Encoding.UTF8.GetBytes("FVC 3.9");
			spiro.Display(ref info, true, out modified);
			Assert.Equal("You cannot peform tests since it is read only", refusal);
			Assert.Equal("FVC 3.9" + Environment.NewLine + "Reviewed: normal", Encoding.UTF8.GetString(info.buffer));
		}

		[Fact]
		public void MonitorPanelShowsReadingsInBothUnitSystems() {
			File.WriteAllText(Path.Combine(folder, "vsm.txt"), "bp 122 78 93 70\nspo2 97 71\ntemperature 37 C\nweight 165 lb\nheight 69 in\nresp 15\n");
			Environment.SetEnvironmentVariable("MIDMARK_VSM", Path.Combine(folder, "vsm.txt"));
			using (ControlIQVital control = new ControlIQVital())
			using (FormEdit form = new FormEdit("Vitals", Guid.Empty, control)) {
				string shown = null;
				Ui.WhenShown<FormEdit>(f => {
					shown = string.Join(" ", new[] { "textSystolic", "textDiastolic", "textSPO2", "textTemperatureC", "textTemperatureF", "textWeightKg", "textWeightLbs", "textWeightOz", "textHeightFt", "textHeightInches", "textHeightCM", "textRespiration" }
						.Select(n => ((Control)typeof(ControlIQVital).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control)).Text));
					f.DialogResult = DialogResult.OK;
				});
				Assert.Equal(DialogResult.OK, form.ShowDialog(parent));
				Assert.Equal("122 78 97 37.0 98.6 75.0 165 6 5 9 175 15", shown);
				VitalInfo v = control.VitalInfo;
				Assert.Equal(new object[] { 37.0, 75.0, 175.0, 71, true }, new object[] { v.TemperatureC, Math.Round(v.WeightKgs, 1), v.HeightCms, v.HeartRate, v.ValidWeight });

				Ui.Call(control, "vsmCtrl_NewTemperature", 98.6, MDG.VsmCtrl.TemperatureUnits.Fahrenheit);
				Ui.Call(control, "vsmCtrl_NewWeight", 80.0, MDG.VsmCtrl.WeightUnits.Kilograms);
				Assert.Equal(new object[] { 37.0, 80.0 }, new object[] { Math.Round(v.TemperatureC, 1), v.WeightKgs });
			}
		}
	}
}

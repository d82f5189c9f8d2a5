using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using CCMDW;
using cyviRix.Prm.AddIns;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using Microsoft.Win32;
using Xunit;

namespace AddIns.Tests {
	/// <summary>QRS, Welch Allyn and ndd devices and the spot vital signs, behind the licence checks.</summary>
	public class QRSTests : IDisposable {
		readonly string dir = Path.Combine(Path.GetTempPath(), "qrs-tests-" + Guid.NewGuid().ToString("N"));
		readonly List<string> variables = new List<string>();
		readonly List<string> cleanup = new List<string>();
		readonly List<string> messages = new List<string>();

		public QRSTests() { Directory.CreateDirectory(dir); }

		public void Dispose() {
			foreach (string name in variables) Environment.SetEnvironmentVariable(name, null);
			// rm, not File.Delete: under MONO_IOMAP Mono would delete "c:/name" for "c:\name".
			if (cleanup.Count > 0) Run("rm", "-f " + string.Join(" ", cleanup.Select(f => "\"" + f + "\"")));
			Directory.Delete(dir, true);
		}

		void Set(string variable, string value) { variables.Add(variable); Environment.SetEnvironmentVariable(variable, value); }

		string Input(string name, string text) { string path = Path.Combine(dir, name); File.WriteAllText(path, text); return path; }

		string InWorkingDirectory(string name, string text) { cleanup.Add(Path.GetFullPath(name)); File.WriteAllText(name, text); return name; }

		static string Repo(string path) {
			for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, path))) return Path.Combine(d.FullName, path);
			throw new FileNotFoundException(path);
		}

		static Patient NewPatient(string id = "1001") {
			Person person = new Person { FirstName = "Jane", MiddleName = "Q", LastName = "Doe", Birthdate = new DateTime(1970, 3, 4), Gender = new ListGender { Name = "Female" } };
			return new Patient { Person = person, ExternalID = id };
		}

		/// <summary>Answers every message box the add-in shows with Yes (OK), noting its text.</summary>
		Timer AnswerMessageBoxes() {
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += (s, e) => {
				foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().FullName.Contains("MessageBox")).ToList()) {
					messages.Add(Ui.MessageText(form));
					form.DialogResult = DialogResult.Yes;
				}
			};
			timer.Start();
			return timer;
		}

		static IAddIn_AttachmentInfo[] Import(IAddInAttachment addIn, out bool result) {
			result = Ui.Import(addIn, out IAddIn_AttachmentInfo[] infos, out Guid type);
			Assert.Equal(Guid.Empty, type);
			return infos;
		}

		static void Private(object o, string field, object value) => Ui.Field(o.GetType(), field).SetValue(o, value);

		/// <summary>
		/// Makes the file "c:\name" (or "C:\name") of the working directory. The add-ins write such names and look them up again; under
		/// MONO_IOMAP Mono opens them mapped ("c:/name") but looks them up unmapped: the test gives both names to one file.
		/// </summary>
		void WindowsDriveFile(string name, string content, string drive = "c:") {
			string literal = Path.GetFullPath(drive + "\\" + name);
			cleanup.Add(literal);
			if (Environment.GetEnvironmentVariable("MONO_IOMAP") == null) { File.WriteAllText(literal, content); return; }
			Directory.CreateDirectory("c:");
			string mapped = Path.GetFullPath("c:/" + name);
			cleanup.Add(mapped);
			File.WriteAllText(mapped, content);
			Run("ln", "-f \"" + mapped + "\" \"" + literal + "\"");
		}

		static void Run(string program, string arguments) {
			using (Process p = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false })) p.WaitForExit();
		}

		static string Text(IAddIn_AttachmentInfo info) => Encoding.UTF8.GetString(info.buffer);

		/// <summary>A longer report of the same name, left in the temp folder by an earlier run.</summary>
		void StaleTempFile(string name) {
			string path = Path.Combine(Path.GetTempPath(), name);
			cleanup.Add(path);
			File.WriteAllText(path, string.Concat(Enumerable.Repeat("stale report line\n", 200)));
		}

		[Fact]
		public void QRSOxiReportsTheFirstValidReadingOfTheOxiCard() {
			StaleTempFile("oximeter.txt");
			Set("QRS_CARD_FILE", Input("card.txt", "card=1\nreading=0,0,0\nreading=100,72,1\n"));
			QRSOxi addIn = new QRSOxi { Patient = NewPatient() };
			addIn.Init(new ListAddIn(), null);
			Timer answers = AnswerMessageBoxes();
			IAddIn_AttachmentInfo[] infos = Import(addIn, out bool result);
			answers.Stop();

			Assert.True(result);
			Assert.Contains("Its a OxiCard", messages);
			Assert.Contains(messages, m => m.StartsWith("Waiting for valid oxi pulse buffer data"));
			IAddIn_AttachmentInfo info = Assert.Single(infos);
			Assert.Equal("Oxi_Report/QRS_Oxi", info.filename + "/" + info.contentType);
			string report = Text(info);
			Assert.Contains("Name         :Jane Q Doe", report);
			Assert.Contains("Number         :1001", report);
			Assert.Contains("Avg%SpO2         :100", report);
			Assert.Contains("AvgPulserate         :72", report);
			Assert.DoesNotContain("stale", report);
		}

		[Fact]
		public void QRSOxiWithoutCardSaysSoAndAttachesNothing() {
			QRSOxi addIn = new QRSOxi { Patient = NewPatient() };
			Timer answers = AnswerMessageBoxes();
			IAddIn_AttachmentInfo[] infos = Import(addIn, out bool result);
			answers.Stop();
			Assert.False(result);
			Assert.Null(infos);
			Assert.Contains("Card not inserted", messages);
		}

		[Fact]
		public void QRSSpiroReportsTheManeuverAndStopsOnAZeroingTimeout() {
			StaleTempFile("Spirometer.txt");
			Set("QRS_CARD_FILE", Input("card.txt", "card=0\nvolume=0,900,2300,3650,4120,4380,4375\nresults=4380,512,1900,3400,4100,480,350,120,310,4200,420,90\n"));
			QRSSpiro addIn = new QRSSpiro { Patient = NewPatient() };
			Timer answers = AnswerMessageBoxes();
			IAddIn_AttachmentInfo[] infos = Import(addIn, out bool result);
			Assert.True(result);
			IAddIn_AttachmentInfo info = Assert.Single(infos);
			Assert.Equal("Spiro_Report/QRS_Spiro", info.filename + "/" + info.contentType);
			string report = Text(info);
			Assert.Equal("FVC 4380 PEF 512 FEV05 1900 FEV1 3400 FEV3 4100 FEF25 480 FEF50 350 FEF75 120 FEF25_75 310 FIVC 4200 PIF 420 Extrapolatedvol 90",
				string.Join(" ", report.Substring(report.IndexOf("FVC         :")).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Replace("         :", " ").Trim())));

			Set("QRS_CARD_FILE", Input("card.txt", "card=2\nzero=103\nvolume=0,900\n"));
			infos = Import(new QRSSpiro { Patient = NewPatient() }, out result);
			answers.Stop();
			Assert.False(result);
			Assert.Null(infos);
			Assert.Contains("Zeoring Timeout", messages);
		}

		string WriteFilepathXml(string exchange, string program) {
			return InWorkingDirectory("Filepath.xml", "<root><welch><WAPATH>" + dir + "</WAPATH></welch><EasyWarePro><FILEPATH>" + exchange + "</FILEPATH><EXEPATH>"
				+ program + "</EXEPATH><TIMEOUT>1500</TIMEOUT></EasyWarePro></root>");
		}

		[Fact]
		public void QRSECGSendsThePatientToTheEcgAndReviewsTheReport() {
			Visit visit = new Visit { Patient = NewPatient(), Vital = new VitalInfo { HeightCms = 165, WeightKgs = 58.2 } };
			QRSECG addIn = new QRSECG { Visit = visit };
			addIn.Init(new ListAddIn { Name = "QRSECG" }, null);
			Import(addIn, out bool result);
			Assert.False(result);

			// Behind the licence check: the patient data handed to the ECG SDK.
			QRSECGSingleton.CreateInstance();
			ECG.CMECGInterface ecg = QRSECGSingleton.QRSECGInstance;
			Private(addIn, "ecg", ecg);
			Ui.Call(addIn, "SetPatientData");
			Assert.Equal("1001 Doe Jane 2 4.3.1970 165 58.2", string.Join(" ", ecg.m_patientId, ecg.m_lastName, ecg.m_firstName, ecg.m_gender, ecg.m_dob + "." + ecg.m_mob + "." + ecg.m_yob, ecg.m_height, ecg.m_weight));
			addIn.Dispose();

			// Display: the report goes to the review file and the review program is started with its command file.
			string command = Path.Combine(dir, "command.txt"), review = Path.Combine(dir, "review.pdf"), log = Path.Combine(dir, "review.log");
			InWorkingDirectory("QRSECGConfig.xml", "<QRSECG><ExecutableFilePath>" + Repo("stubs/QRS/qrs-review.sh") + "</ExecutableFilePath><CommandFilePath>" + command
				+ "</CommandFilePath><ReviewResultFilePath>" + review + "</ReviewResultFilePath></QRSECG>");
			Set("QRS_REVIEW_LOG", log);
			IAddIn_AttachmentInfo info = new IAddIn_AttachmentInfo { filename = "ECG Report", contentType = "PDF", buffer = Encoding.ASCII.GetBytes("%PDF-1.4 ecg") };
			addIn.Display(ref info, false, out bool modified);
			Assert.False(modified);
			Assert.Equal("%PDF-1.4 ecg", File.ReadAllText(review));
			Assert.Equal(new[] { "SessionCommand:ReviewFromFile^", "SessionType:ECG^" }, File.ReadAllLines(command));
			Assert.Equal("QRS review -a: SessionType:ECG^ " + review + " 12 bytes", File.ReadAllText(log).Trim());
		}

		[Fact]
		public void QRSSpirometryRunsOfficeMedicForTheTestAndTheReport() {
			QRSSpirometry addIn = new QRSSpirometry();
			addIn.Init(new ListAddIn { Name = "QRSSpirometry" }, null);
			Import(addIn, out bool result);
			Assert.False(result); // no patient
			addIn.Patient = NewPatient();
			Import(addIn, out result);
			Assert.False(result); // licence refused

			// Behind the licence check, the steps of Import: Office Medic installed, the test command, the session, the report.
			string personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			string data = personal + @"\Diagnostic Test Data", command = data + @"\command.txt", session = data + @"\Spiro\Session.txt";
			string report = dir + @"\1001_SPIRO_REPORT.pdf";
			bool mapped = Environment.GetEnvironmentVariable("MONO_IOMAP") != null;
			cleanup.AddRange(new[] { command, session, report }.Select(f => mapped ? f.Replace('\\', '/') : f));
			string created = Directory.Exists(data) ? null : (mapped ? data.Replace('\\', '/') : data);
			foreach (string exe in new[] { dir + "/Office Medic.exe", dir + "\\Office Medic.exe" }) {
				cleanup.Add(exe);
				File.Copy(Repo("stubs/QRS/office-medic.sh"), exe, true);
				Run("chmod", "+x \"" + exe + "\"");
			}
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"Software\QRS Diagnostic\Cardioview 32")) k.SetValue("ApplicationLocation", dir);
			try {
				// Office Medic's own keys are not there yet: they are made with the export option and the units.
				Assert.True(QRSUtility.CheckQRSRegistryValues(data));
				using (RegistryKey k = Registry.CurrentUser.OpenSubKey(@"Software\QRS_Diagnostic_OEM\Office_Medic"))
					Assert.Equal("1 0", k.GetValue("ExportOptions") + " " + k.GetValue("metric"));
				using (RegistryKey k = Registry.LocalMachine.OpenSubKey(@"Software\QRS_Diagnostic_OEM\Office_Medic"))
					Assert.Equal("1", k.GetValue("ExportOptions").ToString());

				Person person = addIn.Patient.Person;
				QRSUtility.PrepareTestCommand(command, "1001", person.FirstName, person.LastName, QRSUtility.GetDate(person, "Birthdate"),
					QRSUtility.GetSex(person.Gender), QRSUtility.GetRace(person.PrimaryRace), string.Format("{0:#}", 165.0), string.Format("{0:#}", 128.0), "0");
				Assert.Equal(new[] { "SessionType:Spirometry^", "SessionCommand:Test^", "AccountNumber:1001^", "FirstName:Jane^", "LastName:Doe^",
					"BirthDate:03/04/1970^", "Sex:F^", "Height:165^", "Weight:128^" }, File.ReadAllLines(command));

				// No test done: no new session.
				DateTime before = File.Exists(session) ? File.GetLastWriteTime(session) : new DateTime();
				QRSUtility.ExecuteQRS(dir + @"\Office Medic.exe");
				Assert.False(QRSUtility.GetSessionTime(session, before, out string none));

				Set("QRS_SPIRO_REPORT", Input("spiro.pdf", "%PDF-1.4 spirometry"));
				System.Threading.Thread.Sleep(20);
				QRSUtility.ExecuteQRS(dir + @"\Office Medic.exe");
				Assert.True(QRSUtility.GetSessionTime(session, before, out string time));
				Assert.True(DateTime.Now - DateTime.ParseExact(time, "MM/dd/yyyy HH:mm:ss", null) < TimeSpan.FromMinutes(1));

				QRSUtility.PrepareExportCommand(command, time, "1001", person.FirstName, person.LastName, report);
				QRSUtility.ExecuteQRS(dir + @"\Office Medic.exe");
				Assert.Equal("%PDF-1.4 spirometry", File.ReadAllText(report));
				QRSUtility.GenerateThumbnail(QRSUtility.ImageIndex.SPIRO, out byte[] thumbnail, out string type);
				Assert.Equal("jpg", type);
				Assert.Equal(new byte[] { 0xFF, 0xD8 }, thumbnail.Take(2));
			} finally {
				Registry.LocalMachine.DeleteSubKeyTree(@"Software\QRS Diagnostic");
				Registry.LocalMachine.DeleteSubKeyTree(@"Software\QRS_Diagnostic_OEM");
				Registry.CurrentUser.DeleteSubKeyTree(@"Software\QRS_Diagnostic_OEM");
				if (created != null) Run("rm", "-rf \"" + created + "\"");
			}
		}

		[Fact]
		public void EasySpiroHandsThePatientToEasyOnPcWhichWritesTheReport() {
			string exchange = Path.Combine(dir, "ndd");
			Directory.CreateDirectory(exchange);
			WriteFilepathXml(exchange, Repo("stubs/ndd/easyonpc.sh"));
			Set("NDD_EXCHANGE_DIR", exchange);
			Set("NDD_REPORT_PDF", Input("report.pdf", "%PDF-1.4 spirometry"));
			Visit visit = new Visit { Patient = NewPatient(), Vital = new VitalInfo { HeightCms = 170, WeightKgs = 62.5 } };
			EasySpiro addIn = new EasySpiro { Visit = visit };
			// A workstation with a decimal comma: the values are written as EasyOnPC reads them.
			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			bool result;
			try { Import(addIn, out result); } finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
			// Mono's Process.Responding is always false, so Import does not wait for the report: nothing attached, Import says no.
			Assert.False(result);

			bool mapped = Environment.GetEnvironmentVariable("MONO_IOMAP") != null;
			string pdf = exchange + (mapped ? "/" : "\\") + "1001JaneDoe.pdf";
			string command = File.ReadAllText(exchange + (mapped ? "/" : "\\") + "DralanoIn.xml");
			Assert.Contains("<Command Type=\"PerformTest\"><Parameter Name=\"Attachment\">" + exchange + "\\1001JaneDoe.pdf</Parameter>", command.Replace("\r", "").Replace("\n", "").Replace("  ", ""));
			Assert.Contains("<DateOfBirth>1970-03-04</DateOfBirth><Gender>Female</Gender><Height>1.7</Height><Weight>62.5</Weight>", command.Replace("\r", "").Replace("\n", "").Replace("  ", ""));
			// The part that attaches the report:
			for (int i = 0; i < 100 && !File.Exists(pdf); i++) System.Threading.Thread.Sleep(100);
			Assert.Equal("%PDF-1.4 spirometry", File.ReadAllText(pdf));
			IAddIn_AttachmentInfo[] infos = null;
			IAddIn_AttachmentInfo info = new IAddIn_AttachmentInfo();
			object[] args = { infos, info, null, "1001JaneDoe.pdf", pdf };
			Ui.Call(addIn, "FileAttach", args);
			info = Assert.Single((IAddIn_AttachmentInfo[])args[0]);
			Assert.Equal("1001JaneDoe.pdf/.pdf/%PDF-1.4 spirometry", info.filename + "/" + info.contentType + "/" + Text(info));

			// No report: the user is told.
			Timer answers = AnswerMessageBoxes();
			args = new object[] { null, new IAddIn_AttachmentInfo(), null, "1001JaneDoe.pdf", Path.Combine(exchange, "missing.pdf") };
			Ui.Call(addIn, "FileAttach", args);
			answers.Stop();
			Assert.Null(args[0]);
			Assert.Contains(messages, m => m.StartsWith("File Attachment failure - "));
		}

		[Fact]
		public void EasySpiroWithoutEasyOnPcSaysSo() {
			string exchange = Path.Combine(dir, "ndd");
			Directory.CreateDirectory(exchange);
			WriteFilepathXml(exchange, Path.Combine(dir, "missing-program"));
			Timer answers = AnswerMessageBoxes();
			Import(new EasySpiro { Patient = NewPatient() }, out bool result);
			answers.Stop();
			Assert.False(result);
			Assert.Contains(messages, m => m.StartsWith("Not able to start EasyOnPc Spirometry application."));
		}

		[Fact]
		public void SpotVitalSignsReadsTheMonitorIntoTheVitals() {
			SpotVitalSigns addIn = new SpotVitalSigns { Patient = NewPatient() };
			addIn.Init(new ListAddIn { Name = "SpotVitalSigns" }, null);
			Assert.False(addIn.Import(out VitalInfo refused));
			Assert.Null(refused);

			// Behind the licence check: the dialog the add-in opens, with a monitor that has no respiration reading.
			Set("WA_SPOT_VITALS_FILE", Input("monitor.txt", "temperature=310.15\nspo2=98\npulse=72\nsystolic=12040\ndiastolic=7960\nnibphr=72\nheight=1800\nweight=80500\n"));
			ControlSpotVitalSigns control = new ControlSpotVitalSigns();
			string[] fields = { "textTemperatureC", "textTemperatureF", "textSystolic", "textDiastolic", "textHeartrate", "textSPO2", "textHeightFt", "textHeightInches", "textHeightCM", "textWeightLbs", "textWeightOz", "textWeightKg", "textRespiration" };
			string shown = null;
			Assert.Equal(DialogResult.OK, ShowUntilOk(control, () => shown = string.Join(" ", fields.Select(f => control.Controls.Find(f, true)[0].Text))));
			VitalInfo v = control.VitalInfo;
			Assert.Equal("37.0 120/80 72 98 180 80.5 0", v.TemperatureC.ToString("0.0") + " " + v.Systolic + "/" + v.Diastolic + " " + v.HeartRate + " " + v.Saturation + " " + v.HeightCms + " " + v.WeightKgs + " " + v.Respiration);
			Assert.True(v.ValidTemperature && v.ValidBP && v.ValidHeartRate && v.ValidSaturation && v.ValidHeight && v.ValidWeight && !v.ValidRespiration);
			Assert.Equal("37.0 98.6 120 80 72 98 5 11 180 177 8 81 ", shown);
		}

		[Fact]
		public void SpotVitalSignsWithoutMonitorKeepsOkDisabled() {
			ControlSpotVitalSigns control = new ControlSpotVitalSigns();
			Assert.Equal(DialogResult.Cancel, ShowUntilOk(control, null));
			Assert.False(control.VitalInfo.ValidTemperature);
		}

		/// <summary>Shows the control as SpotVitalSigns does and presses OK once it is enabled (Cancel after 6 s).</summary>
		static DialogResult ShowUntilOk(ControlSpotVitalSigns control, Action beforeOk) {
			using (FormEdit form = new FormEdit("Capture Spot Vital Signs", Guid.Empty, control)) {
				Timer timer = new Timer { Interval = 250 };
				int ticks = 0;
				timer.Tick += (s, e) => {
					Button ok = (Button)form.AcceptButton;
					if (ok.Enabled && ticks > 4) { timer.Stop(); beforeOk?.Invoke(); ok.PerformClick(); }
					else if (++ticks > 24) { timer.Stop(); form.DialogResult = DialogResult.Cancel; }
				};
				timer.Start();
				return form.ShowDialog();
			}
		}

		static string Stamp(DateTime t) => t.ToString("yyyyMMddHHmmss");

		/// <summary>The workstation after it recorded the patient's test from the file <paramref name="recording"/>, which FileLink exports into the test folder.</summary>
		MDWClass RecordedWorkstation(Patient patient, CcBase.TestType type, string recording, string content) {
			Set("WA_EXPORT_DIR", dir);
			Set("WA_CARDIOPERFECT_FILE", Input(recording, content));
			MDWClass mdw = new MDWClass();
			mdw.Login("ccguest", "");
			mdw.AddPatient(new CcBase.PatientClass { Number = patient.ExternalID });
			mdw.SelectPatient(patient.ExternalID);
			mdw.RecordTest(type);
			return mdw;
		}

		/// <summary>Runs the add-in's own FileAttach on the test folder after <paramref name="mdw"/> recorded the test, as its Import does; the one attachment it made.</summary>
		IAddIn_AttachmentInfo AttachExport(object addIn, MDWClass mdw) {
			Private(addIn, "mdwobj", mdw);
			Private(addIn, "attachmentList", new ArrayList());
			object[] args = { null, new IAddIn_AttachmentInfo(), new DirectoryInfo(dir), "pdf" };
			Ui.Call(addIn, "FileAttach", args);
			return Assert.Single((IAddIn_AttachmentInfo[])args[0]);
		}

		[Fact]
		public void WAABPMAttachesTheExportOfTheRecordedTest() {
			Patient patient = NewPatient("2002");
			WAABPM addIn = new WAABPM { Patient = patient };
			addIn.Init(new ListAddIn { Name = "WAABPM" }, null);
			Import(addIn, out bool result);
			Assert.False(result);

			// Behind the licence check: the export file that FileLink wrote for this patient's test is attached.
			MDWClass mdw = RecordedWorkstation(patient, CcBase.TestType.ABPM, "abpm.pdf", "%PDF ABPM");
			string stamp = Stamp(mdw.CurrentTest().DateTime);
			string other = Input("ABPM_2003_" + stamp + ".pdf", "other patient");
			IAddIn_AttachmentInfo info = AttachExport(addIn, mdw);
			Assert.Equal("ABPM_2002_" + stamp + "/.pdf/%PDF ABPM", info.filename + "/" + info.contentType + "/" + Text(info));
			Assert.False(File.Exists(Path.Combine(dir, "ABPM_2002_" + stamp + ".pdf")));
			Assert.True(File.Exists(other));
		}

		[Fact]
		public void WAECGAttachesTheExportOfTheRecordedTest() {
			// The constructor's device check (WMI) does not run on Mono: the add-in is made without it.
			WAECG addIn = (WAECG)FormatterServices.GetUninitializedObject(typeof(WAECG));
			Patient patient = addIn.Patient = NewPatient("4004");
			Timer answers = AnswerMessageBoxes();
			Import(addIn, out bool result);
			answers.Stop();
			Assert.False(result);
			Assert.Contains("Welch Allyn ECG not licensed", messages);

			// Behind the licence check: only the export of this patient's recorded test is attached.
			MDWClass mdw = RecordedWorkstation(patient, CcBase.TestType.ECG, "ecg.pdf", "%PDF ECG");
			DateTime recorded = mdw.CurrentTest().DateTime;
			string[] others = { Input("ECG_4005_" + Stamp(recorded) + ".pdf", "other patient"), Input("ECG_4004_" + Stamp(recorded.AddMinutes(-1)) + ".pdf", "other test") };
			IAddIn_AttachmentInfo info = AttachExport(addIn, mdw);
			Assert.Equal("ECG_4004_" + Stamp(recorded) + "/.pdf/%PDF ECG", info.filename + "/" + info.contentType + "/" + Text(info));
			Assert.All(others, other => Assert.True(File.Exists(other)));
		}

		[Fact]
		public void WASpiroAttachesOnlyThisPatientsExportOfThisTest() {
			WASpiro addIn = (WASpiro)FormatterServices.GetUninitializedObject(typeof(WASpiro));
			addIn.Init(new ListAddIn { Name = "WASpiro" }, null);
			addIn.Patient = NewPatient("3003");
			Import(addIn, out bool result);
			Assert.False(result);

			DateTime test = new DateTime(2024, 5, 6, 7, 8, 9);
			foreach (string name in new[] { "SPIRO_3004_20240506070809.PDF", "SPIRO_3003_20240506070808.PDF", "SPIRO_3003_20240506070809.TIF" }) Input(name, name);
			Private(addIn, "attachmentList", new ArrayList());
			object[] args = { null, new IAddIn_AttachmentInfo(), new DirectoryInfo(dir), test, "PDF" };
			Assert.False((bool)Ui.Call(addIn, "FileAttached", args));
			Input("SPIRO_3003_20240506070809.PDF", "this test");
			Assert.True((bool)Ui.Call(addIn, "FileAttached", args));
			IAddIn_AttachmentInfo info = Assert.Single((IAddIn_AttachmentInfo[])args[0]);
			Assert.Equal("SPIRO_3003_20240506070809/.PDF/this test", info.filename + "/" + info.contentType + "/" + Text(info));
			Assert.Equal(3, Directory.GetFiles(dir).Length);
		}

		[Fact]
		public void ABPTestClassTakesTheMeasurementsAndEvents() {
			Set("WA_TEST_FILE", Input("abp.txt", "device=ABPM 7100\nprotocol=24h\nday=07:00-22:00\n"
				+ "measurement=2024-05-06T21:30:00,130,82,70\nmeasurement=2024-05-06T23:00:00,110,65,58,manual,after waking, briefly\n"
				+ "event=2024-05-06T22:10:00,Sleep,Ok,lights out\n"));
			ABPTestClass abp = new ABPTestClass(new CcAbp.ABPClass());
			Assert.Equal("ABPM 7100/24h", abp.Device + "/" + abp.Protocol);
			Assert.Equal(new[] { "130/82 MAP 98 PP 48 RPP 9100 awake True manual False ''", "110/65 MAP 80 PP 45 RPP 6380 awake False manual True 'after waking, briefly'" },
				abp.Measurements.Cast<ABPMeasurement>().Select(m => m.BP.Systolic + "/" + m.BP.Diastolic + " MAP " + m.MAP + " PP " + m.PP + " RPP " + m.RPP + " awake " + m.Awake + " manual " + m.Manual + " '" + m.Comment + "'"));
			ABPEvent ev = Assert.Single(abp.Events.Cast<ABPEvent>());
			Assert.Equal("22:10 Sleep Ok lights out", ev.EventDateTime.ToString("HH:mm") + " " + ev.EventType + " " + ev.MeasurementCode + " " + ev.Comment);
		}

		/// <summary>CardioPerfect's settings: "C:\CPWSettings.ini" in the working directory, read through the kernel32 INI functions.</summary>
		void WriteCpwSettings() {
			// Mono finds the native stand-in beside the assembly; the test runner runs a shadow copy of it.
			string shadow = Path.Combine(Path.GetDirectoryName(typeof(INIFile).Assembly.Location), "libkernel32.so");
			if (!File.Exists(shadow)) File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libkernel32.so"), shadow);
			WindowsDriveFile("CPWSettings.ini", "[HKCU_RECG]\nQTcMethod=0x00000001\nQTdLeadCount=0x00000004\nQTdReferencePoint=0x00000000\n"
				+ "[HKCU_SPRO]\nFlowUnit=0x00000001\nPressureUnit=0x00000000\nFinalResult=0x00000001\nPercentageParameter=0x00000000\n", "C:");
		}

		[Fact]
		public void RECGTestClassTakesIntervalsAndAxesWithTheSettingsOfIniAndRegistry() {
			WriteCpwSettings();
			Set("WA_TEST_FILE", Input("ecg.txt", "hr=75\np=96\npq=160\nqrs=88\nqt=380\naxis=55,40\nleadqt=380,396,372,401,420\n"));
			RECGTestClass ecg = new RECGTestClass(new CcEcg.ECGClass());
			// QTc by Fridericia (INI QTcMethod 1): 380 ms / (0.8 s)^(1/3); QTd over the first 4 leads (INI QTdLeadCount 4).
			Assert.Equal("75 96 160 88 380 409 Fridericia 29 4 55 40 -999", string.Join(" ", ecg.HR, ecg.P, ecg.PQ, ecg.QRS, ecg.QT, ecg.QTc, ecg.QTcMethod, ecg.QTd, ecg.QTdLeads, ecg.PAxis, ecg.QRSAxis, ecg.TAxis));

			const string key = @"Software\Cardio Control\MDW\Modules\Cardio Perfect";
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey(key)) k.SetValue("QTcMethod", 3, RegistryValueKind.DWord);
			try {
				ecg = new RECGTestClass(new CcEcg.ECGClass());
				// The user's registry setting wins: Hodges, 380 + 1.75 * (75 - 60).
				Assert.Equal("Hodges 406", ecg.QTcMethod + " " + ecg.QTc);
				// Also where the settings file lacks the key.
				WindowsDriveFile("CPWSettings.ini", "[HKCU_RECG]\nQTdLeadCount=0x00000004\nQTdReferencePoint=0x00000000\n", "C:");
				ecg = new RECGTestClass(new CcEcg.ECGClass());
				Assert.Equal("Hodges 406", ecg.QTcMethod + " " + ecg.QTc);
			} finally {
				Registry.CurrentUser.DeleteSubKeyTree(@"Software\Cardio Control");
			}
		}

		[Fact]
		public void SPROTestClassTakesThePredictionInTheFlowUnitOfTheSettings() {
			WriteCpwSettings();
			Set("WA_TEST_FILE", Input("spiro.txt", "prediction=ERS 1993\npredicted=FVC:4.31,FEV1:3.52,FEV_05:2.61,PEF:7.4,FEF_2575:3.9,PIF:6.25,FIVC:4.2\n"));
			SPROTestClass spiro = new SPROTestClass(new SpiroRevisited.SpiroClass());
			PredictionClass p = spiro.Prediction;
			// Flows in L/min (INI FlowUnit 1), volumes in L, values not predicted carry the no-value mark.
			Assert.Equal("ERS 1993 4.3 3.5 2.6 444 234 375 4.2 -999999", string.Join(" ", p.Name, p.FVC, p.FEV1, p.FEV0_5, p.PEF, p.FEF25_75, p.PIF, p.FIVC, p.FIV1));
			Assert.Equal(SPROTestClass.eFlowUnit.Lm, spiro.FlowUnit);
			Assert.Equal(SPROTestClass.eFinalResultsCalc.BestComposite, spiro.FinalResultsCalc);
		}
	}
}

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using cyviRix.Framework.Context;
using cyviRix.FrameworkBO.Util;
using cyviRix.Prm.AddIns;
using cyviRix.Prm.AddIns.AcquisitionDevices;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.Attachments;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.BaseControls.Window;
using Neo.Core;
using Newtonsoft.Json.Linq;
using Xunit;

namespace AddIns.Tests {
	/// <summary>Clipboard, webcam, signature pad and the four launchers.</summary>
	public class WebcamTests : IDisposable {
		readonly string dir = Path.Combine(Path.GetTempPath(), "webcam-" + Guid.NewGuid().ToString("N"));
		readonly ObjectContext context = new ObjectContext();

		public WebcamTests() { Directory.CreateDirectory(dir); }

		public void Dispose() {
			Environment.SetEnvironmentVariable("WEBCAM_IMAGE", null);
			Environment.SetEnvironmentVariable("TOPAZ_PAD", null);
			Directory.Delete(dir, true);
		}

		static byte[] Png(int width, int height) {
			using (Bitmap bitmap = new Bitmap(width, height))
			using (MemoryStream stream = new MemoryStream()) {
				using (Graphics g = Graphics.FromImage(bitmap)) { g.Clear(Color.Red); g.FillRectangle(Brushes.Blue, 0, height / 2, width, height - height / 2); }
				bitmap.Save(stream, ImageFormat.Png);
				return stream.ToArray();
			}
		}

		Patient NewPatient(string middle = "Kate", string phone = "(555) 123-4567", bool birthdate = true) {
			Person person = context.Add(new Person { FirstName = "Mary Ann", MiddleName = middle, LastName = "O'Brien", Email1 = "mary@example.test",
				Birthdate = birthdate ? new DateTime(1980, 2, 29) : (DateTime?)null, Gender = context.Add(new ListGender { ANSICode = "F", Name = "Female" }),
				Address1 = context.Add(new Address { Address1 = "1 Main St", City = "Springfield", State = "IL", Zip = "62701", Country = "US" }) });
			if (phone != null) person.Phone1 = context.Add(new Phone { PhoneType = "home", PhoneNumber = phone });
			return context.Add(new Patient { Person = person, ExternalID = "EX 42/7", MedicalRecordNumber = "M-77" });
		}

		static ListAddIn AddIn(string data) { return new ListAddIn { Data = data }; }

		// ---- ClipboardImport

		[Fact]
		public void ClipboardImageThenTextGiveOneAttachmentEach() {
			ClipboardImport addIn = new ClipboardImport();
			addIn.Init(AddIn(""), null);
			byte[] png = Png(40, 30);
			DataObject copied = new DataObject();
			copied.SetData("PNG", new MemoryStream(png));
			Clipboard.SetDataObject(copied, true);

			Assert.True(Ui.Import(addIn, out IAddIn_AttachmentInfo[] infos, out _));
			IAddIn_AttachmentInfo image = Assert.Single(infos);
			Assert.Equal(("Clipboard Image", ".png", ".jpg"), (image.filename, image.contentType, image.thumbnailContentType));
			using (Image decoded = Image.FromStream(new MemoryStream(image.buffer))) Assert.Equal(new Size(40, 30), decoded.Size);
			Assert.Equal(new byte[] { 0xFF, 0xD8 }, image.thumbnailBuffer.Take(2));

			Clipboard.SetText("pain 3/10, résumé");
			Assert.True(Ui.Import(addIn, out infos, out _));
			IAddIn_AttachmentInfo text = Assert.Single(infos);
			Assert.Equal(("Clipboard Text", ".txt", "pain 3/10, résumé"), (text.filename, text.contentType, Encoding.UTF8.GetString(text.buffer)));
			Assert.Null(text.thumbnailBuffer);
		}

		[Fact]
		public void ClipboardCopiedFilesEachBecomeAnAttachmentAndAnEmptyClipboardGivesFalse() {
			ClipboardImport addIn = new ClipboardImport();
			addIn.Init(AddIn(""), null);
			Clipboard.Clear();
			Assert.False(Ui.Import(addIn, out IAddIn_AttachmentInfo[] infos, out _));
			Assert.Null(infos);

			File.WriteAllText(Path.Combine(dir, "note.txt"), "BP 120/80");
			File.WriteAllBytes(Path.Combine(dir, "scan.png"), Png(20, 20));
			StringCollection files = new StringCollection { Path.Combine(dir, "note.txt"), Path.Combine(dir, "gone.pdf"), Path.Combine(dir, "scan.png") };
			Clipboard.SetFileDropList(files);
			Ui.WhenShown<Form>(f => f.Close(), "Importing Error");  // the missing file is reported and skipped
			Assert.True(Ui.Import(addIn, out infos, out _));
			Assert.Equal(new[] { "note/.txt/9/", "scan/.png/" + new FileInfo(Path.Combine(dir, "scan.png")).Length + "/.jpg" },
				infos.Select(i => i.filename + "/" + i.contentType + "/" + i.buffer.Length + "/" + i.thumbnailContentType));
		}

		// ---- Webcam

		[Fact]
		public void WebcamCaptureDialogOpensAndRunsUntilMonoRefusesToReleaseTheStandInObjects() {
			File.WriteAllBytes(Path.Combine(dir, "desk.png"), Png(64, 48));
			Environment.SetEnvironmentVariable("WEBCAM_IMAGE", Path.Combine(dir, "desk.png"));
			Webcam webcam = new Webcam();
			webcam.Init(AddIn(""), null);
			Exception select = null;
			string caption = null;
			Ui.WhenShown<FormEdit>(form => {
				caption = form.Text;
				FindTextControl find = (FindTextControl)form.Controls.Find("findWebcam", true).Single();
				Assert.Equal("Webcam", find.FindTableName);
				select = Record.Exception(() => find.LoadData(null, "desk"));  // the find table builds WebcamFindDBAccess
				form.DialogResult = DialogResult.OK;
			});
			Guid type = Guid.Empty;
			Exception import = Record.Exception(() => webcam.Import(out IAddIn_AttachmentInfo[] infos, ref type, out bool summary, out Dictionary<string, object> data));

			Assert.Equal("Webcam Capture", caption);
			// Mono's Marshal.ReleaseComObject refuses managed objects: listing the cameras stops in
			// WebcamFindDBAccess.GetDevices, and closing the dialog stops in Webcam.Dispose.
			Exception inner = Assert.IsType<TargetInvocationException>(select).InnerException;
			Assert.IsType<ArgumentException>(inner);
			Assert.Contains("WebcamFindDBAccess.GetDevices", inner.StackTrace);
			Assert.IsType<ArgumentException>(import);
			Assert.Contains("Webcam.Dispose", import.StackTrace);
		}

		[Fact]
		public void WebcamSnapshotShowsTheFrameAndDisposesTheSnapshotItReplaces() {
			File.WriteAllBytes(Path.Combine(dir, "desk.png"), Png(64, 48));
			Environment.SetEnvironmentVariable("WEBCAM_IMAGE", Path.Combine(dir, "desk.png"));
			Webcam webcam = new Webcam();
			// Mono stops the camera choice at Marshal.ReleaseComObject: the camera is connected here as the choice connects it.
			DirectShowLib.IGraphBuilder graph = (DirectShowLib.IGraphBuilder)Ui.Field(typeof(Webcam), "graphBuilder").GetValue(webcam);
			DirectShowLib.SampleGrabber grabber = new DirectShowLib.SampleGrabber();
			graph.AddFilter(grabber, "Grabber");
			grabber.SetMediaType(new DirectShowLib.AMMediaType { majorType = DirectShowLib.MediaType.Video, subType = DirectShowLib.MediaSubType.RGB24, formatType = DirectShowLib.FormatType.VideoInfo });
			grabber.SetBufferSamples(true);
			new DirectShowLib.CreateDevEnum().CreateClassEnumerator(DirectShowLib.FilterCategory.VideoInputDevice, out System.Runtime.InteropServices.ComTypes.IEnumMoniker cameras, DirectShowLib.CDef.None);
			System.Runtime.InteropServices.ComTypes.IMoniker[] camera = new System.Runtime.InteropServices.ComTypes.IMoniker[1];
			cameras.Next(1, camera, IntPtr.Zero);
			Guid filter = typeof(DirectShowLib.IBaseFilter).GUID;
			camera[0].BindToObject(null, null, ref filter, out object source);
			graph.AddFilter((DirectShowLib.IBaseFilter)source, "Video Capture");
			((DirectShowLib.ICaptureGraphBuilder2)Ui.Field(typeof(Webcam), "captureGraphBuilder").GetValue(webcam)).RenderStream(DirectShowLib.PinCategory.Capture, DirectShowLib.MediaType.Video, source, grabber, null);
			((DirectShowLib.IMediaControl)graph).Run();
			Ui.Field(typeof(Webcam), "sampleGrabber").SetValue(webcam, grabber);

			PictureBox picture = (PictureBox)Ui.Field(typeof(Webcam), "pictureCapture").GetValue(webcam);
			Ui.Call(webcam, "buttonSnapshot_Click", null, EventArgs.Empty);
			Image first = picture.Image;
			Ui.Call(webcam, "buttonSnapshot_Click", null, EventArgs.Empty);
			Assert.NotSame(first, picture.Image);
			Assert.Throws<ArgumentException>(() => first.Width);
			Assert.Equal(new Size(64, 48), picture.Image.Size);
		}

		// ---- SignatureCapture

		static void Mouse(Control pad, string what, int x, int y) {
			typeof(Control).GetMethod("OnMouse" + what, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pad, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
		}

		[Fact]
		public void SignaturePadGivesTheDrawnSignatureAfterOk() {
			Environment.SetEnvironmentVariable("TOPAZ_PAD", "HID1");
			SignatureCapture capture = new SignatureCapture();
			capture.Init(AddIn(""), null);
			capture.HidePermanentSignature();  // before the pad opens: applied when it does
			bool checkboxShown = true;
			Ui.WhenShown<TopazSignatureForm>(form => {
				checkboxShown = form.Controls.OfType<CheckBox>().Single().Visible;
				Control pad = form.Controls.OfType<Panel>().Single();
				Mouse(pad, "Down", 20, 75);
				for (int x = 30; x <= 200; x += 10) Mouse(pad, "Move", x, 75);
				((Button)form.AcceptButton).PerformClick();
			});
			Assert.True(capture.InitializePad("Patient", "Patient signature"));
			Assert.False(checkboxShown);
			Assert.Equal(DialogResult.OK, capture.SignatureAccepted());
			using (Bitmap signature = capture.GetSignature()) {
				Assert.True(signature.GetPixel(100, 75).GetBrightness() < 0.5f);
				Assert.True(signature.GetPixel(100, 20).GetBrightness() > 0.9f);
			}
			capture.Dispose();
		}

		[Fact]
		public void SignaturePadCancelledOrMissingGivesNoSignature() {
			SignatureCapture capture = new SignatureCapture();
			Assert.False(capture.InitializePad("Patient", "Signature"));  // no pad connected

			Environment.SetEnvironmentVariable("TOPAZ_PAD", "HID1");
			Ui.WhenShown<TopazSignatureForm>(form => { form.Controls.OfType<CheckBox>().Single().Checked = true; ((Button)form.CancelButton).PerformClick(); });
			Assert.True(capture.InitializePad("Guarantor", "Signature"));
			Assert.Equal(DialogResult.Cancel, capture.SignatureAccepted());
			Assert.Null(capture.GetSignature());
			Assert.True(capture.IsPermanentSignature);
		}

		// ---- PatientURLLauncher

		/// <summary>Makes an executable script at <paramref name="path"/> that writes its own name to the returned file once it runs.</summary>
		string Script(string path) {
			string marker = Path.Combine(dir, "ran-" + Guid.NewGuid().ToString("N"));
			File.WriteAllText(path, "#!/bin/sh\necho \"$0\" > '" + marker + "'\n");
			Process.Start("chmod", "+x '" + path.Replace("'", "'\\''") + "'").WaitForExit();
			return marker;
		}

		static bool Ran(string marker) {
			for (int i = 0; i < 50 && !File.Exists(marker); i++) Thread.Sleep(100);
			return File.Exists(marker);
		}

		void SignedInAs(string name, string userId, string providerId, string siteId) {
			var user = PrmApplication.ApplicationContext.CurrentUser;
			user.Name = name;
			ViewFindUser view = context.GetObjectFromTable<ViewFindUser>(user.UserUid, ObjectContext.LoadRules.TableAndView) ?? context.Add(new ViewFindUser { RowUid = user.UserUid });
			view.FullName = name;
			view.ExternalID = userId;
			ListServiceSite site = context.Add(new ListServiceSite { ExternalID = siteId });
			PrmApplication.RuntimeContext.CurrentProviderGuid = context.Add(new Provider { ExternalID = providerId, DefaultServiceSite = site }).RowUid;
		}

		[Fact]
		public void PatientUrlLauncherOpensTheTemplateFilledFromThePatient() {
			SignedInAs("Dr Who", "U1", "PRV 9", "S1");
			string marker = Script(Path.Combine(dir, "chart-EX%2042%2F7-M-77-O%27Brien%2C%20Mary%20Ann-02291980-Dr%20Who-PRV%209.sh"));
			PatientURLLauncher launcher = new PatientURLLauncher();
			launcher.Init(AddIn(dir + "/chart-{externalid}-{mrn}-{name}-{dob1}-{username}-{providerid}.sh"), null);
			launcher.Patient = NewPatient();
			launcher.Show(Guid.Empty);
			Assert.True(Ran(marker));
		}

		[Fact]
		public void PatientUrlPlaceholdersFollowTheirRulesAndEmptyDataOnlyWarns() {
			SignedInAs("Dr Who", "U 1", "P9", "S&1");
			PrmApplication.ApplicationContext.CurrentUser.SetPracticeSetting("PracticeSettingsUid", "0f8fad5b-d9cb-469f-a165-70867728950e");
			string marker = Script(Path.Combine(dir, "p-EX%2042%2F7-K-%28555%29%20123-4567-U%201-S%261-0f8fad5b-d9cb-469f-a165-70867728950e-.sh"));
			PatientURLLauncher launcher = new PatientURLLauncher();
			launcher.Init(AddIn(dir + "/p-{patientid}-{middleinitial}-{phone}-{userid}-{servicesiteid}-{practiceSettingsUid}-{dob}.sh"), null);
			launcher.Visit = context.Add(new Visit { Patient = NewPatient(birthdate: false) });  // no birth date: {dob} is emptied
			launcher.Show(Guid.Empty);
			Assert.True(Ran(marker));

			string warning = null;
			Ui.WhenShown<Form>(f => { warning = Ui.MessageText(f); f.Close(); });
			launcher.Init(AddIn(""), null);
			launcher.Show(Guid.Empty);
			Assert.Contains("You must fill in the Data field of the Patient URL Launcher", warning);
		}

		// ---- DicomLauncher

		[Fact]
		public void DicomLauncherOpensTheViewerForTheVisitsPatient() {
			Patient patient = NewPatient();
			Visit visit = context.Add(new Visit { Patient = patient });
			DicomLauncher launcher = new DicomLauncher();
			launcher.Init(AddIn(""), null);
			launcher.Visit = visit;
			launcher.Show(Guid.Empty);
			FormDICOMViewer viewer = Application.OpenForms.OfType<FormDICOMViewer>().Single();
			Assert.Same(patient, viewer.Patient);
			Assert.Same(visit, viewer.Visit);
			Assert.True(viewer.Visible);
			viewer.Close();
		}

		// ---- ChartCaptureLauncher

		[Fact]
		public void ChartCaptureSignsOnWithATokenForThePatientAndPostsIt() {
			PrmApplication.ApplicationContext.CurrentUser.Login = "drwho";
			context.Add(new ListProductParameter { ParameterName = "RegistrationCustomerNumber", StringValue = "C-123" });
			List<PrmServer.Call> log = PrmApplication.RuntimeContext.Server.Log;
			ChartCaptureLauncher launcher = new ChartCaptureLauncher();
			launcher.Init(AddIn("https://chartcapture.example.test/sso"), null);
			launcher.Show(Guid.Empty);  // no patient: nothing is signed
			int calls = log.Count;
			Assert.Null(launcher.webBrowser1);

			launcher.Patient = NewPatient();
			launcher.Show(Guid.Empty);
			PrmServer.Call call = log.Skip(calls).Single();
			Assert.Equal("SAML.GenerateSAMLResponse", call.Method);
			SAML.TokenParameters token = (SAML.TokenParameters)call.Arguments.Single();
			Assert.Equal(new object[] { 20, "drwho", "O'Brien", "Mary Ann", new NeoDate(new DateTime(1980, 2, 29)).ToString(), "C-123", "M-77" },
				new object[] { token.expiration, token.login, token.lastName, token.firstName, token.DOB, token.customerNum, token.patientMRN });
			Assert.NotNull(launcher.webBrowser1);  // the browser window the response is posted from
		}

		// ---- DMEHub

		[Fact]
		public void DmeHubIsRefusedWithoutALicence() {
			DMEHub hub = new DMEHub();
			hub.Init(AddIn("test"), null);
			hub.Patient = NewPatient();
			hub.Show(Guid.Empty);
			Assert.Empty(Application.OpenForms.OfType<FormBrowserCloseNet>());
		}

		[Fact]
		public void DmeHubBehindTheLicencePostsPatientAndProviderAndFilesTheSignedOrder() {
			Patient patient = NewPatient();
			patient.Person.Phones.Add(new Phone { PhoneType = "work", PhoneNumber = "555-0200" });
			patient.Person.Phone2 = new Phone { PhoneNumber = "555-0300" };
			Account account = context.Add(new Account());
			account.Insurances.Add(new ViewPersonInsurance { Rank = 1, InsuranceCarrier = "Acme Health", PlanMemberID = "A1" });
			account.Insurances.Add(new ViewPersonInsurance { Rank = 2, InsuranceCarrier = "Second Care", PlanMemberID = "B2" });
			ListServiceSite site = context.Add(new ListServiceSite { Address = new Address { City = "Shelbyville" }, Phone1 = new Phone { PhoneNumber = "555-0400" }, Phone2 = new Phone { PhoneNumber = "555-0500" } });
			site.Phones.Add(new Phone { PhoneType = "fax", PhoneNumber = "555-0600" });
			Provider provider = context.Add(new Provider { NPI = "1234567893", Person = new Person { FirstName = "Ann", LastName = "Smith", Phone1 = new Phone { PhoneNumber = "555-0700" } } });
			Visit visit = context.Add(new Visit { Patient = patient, Account = account, Provider = provider, ServiceSite = site });
			visit.VisitDiagnosisVisit.Add(new VisitDiagnosis { Code = "E11.9", DisplayOrder = 2 });
			visit.VisitDiagnosisVisit.Add(new VisitDiagnosis { Code = "I10", DisplayOrder = 1 });
			string order = Path.Combine(dir, "dmehub.echosign.com", "document", "order.pdf");
			Directory.CreateDirectory(Path.GetDirectoryName(order));
			File.WriteAllBytes(order, Encoding.ASCII.GetBytes("%PDF-1.4 signed order"));

			DMEHub hub = new DMEHub();
			ListAddIn addIn = AddIn("file://" + dir + "/Order.html");
			addIn.AttachmentTypeUid = Guid.NewGuid();
			hub.Init(addIn, null);
			hub.Visit = visit;
			Uri posted = null;
			string post = null;
			Ui.WhenShown<FormBrowserCloseNet>(form => {
				posted = form.WebBrowser.Url;
				post = Encoding.UTF8.GetString(form.WebBrowser.PostData);
				form.WebBrowser.Navigate(new Uri(order).AbsoluteUri);  // the site reaches the signed document
			});
			Ui.Call(hub, "OpenOrderSite");

			Assert.Equal("file://" + dir + "/order.html&sid=" + site.RowUid, Uri.UnescapeDataString(posted.AbsoluteUri));
			string[] parts = post.Split('&');
			JObject patientJson = JObject.Parse(Uri.UnescapeDataString(parts[0].Substring("patientjson=".Length).Replace('+', ' ')));
			JObject providerJson = JObject.Parse(Uri.UnescapeDataString(parts[1].Substring("providerjson=".Length).Replace('+', ' ')));
			Assert.Equal("Mary Ann|(555) 123-4567|555-0200|Springfield|F|Acme Health|Second Care|I10,E11.9",
				string.Join("|", patientJson["fname"], patientJson["homePhone"], patientJson["workPhone"], patientJson["address"]["city"], patientJson["sex"],
					patientJson["insurance"]["provider"], patientJson["insurance"]["sec_provider"], string.Join(",", patientJson["ICD9"])));
			Assert.Equal("1234567893|Ann Smith|555-0600|Shelbyville|555-0400|555-0700",
				string.Join("|", providerJson["npi"], providerJson["name"], providerJson["fax"], providerJson["address"]["city"], providerJson["phone"], providerJson["contactPhone"]));

			RelAttachmentGroup saved = ObjectContext.Table(typeof(RelAttachmentGroup)).Cast<RelAttachmentGroup>().Single(r => r.VisitUid == visit.VisitUid);
			Attachment attachment = saved.AttachmentGroup.AttachmentAttachmentGroup.Single().Attachment;
			Assert.Equal(("DMEOrder.pdf", "%PDF-1.4 signed order", patient.PersonUid, addIn.AttachmentTypeUid, true),
				(attachment.FileName, Encoding.ASCII.GetString(attachment.Data), saved.PersonUid, saved.AttachmentGroup.AttachmentTypeUid, saved.Completed));
			AttachmentApproval approval = context.GetObjectFromTable<AttachmentApproval>(attachment.AttachmentUid, ObjectContext.LoadRules.TableAndView);
			Assert.Equal(PrmApplication.ApplicationContext.CurrentUser.UserUid, approval.ApprovedByUserPRMUid);
			Assert.Empty(Application.OpenForms.OfType<FormBrowserCloseNet>());
		}
			[Fact]
		public void DmeHubLaunchedForAPatientAloneFilesTheOrderUnderTheDefaultType() {
			Patient patient = NewPatient();
			patient.Person.Notes = "Said \"no\" to C:\\temp\r\nthen left";  // no second phone either
			string order = Path.Combine(dir, "dmehub.echosign.com", "document", "solo.pdf");
			Directory.CreateDirectory(Path.GetDirectoryName(order));
			File.WriteAllText(order, "%PDF-1.4 solo");
			DMEHub hub = new DMEHub();
			hub.Init(AddIn("file://" + dir + "/solo.html"), null);
			hub.Patient = patient;
			string post = null;
			Ui.WhenShown<FormBrowserCloseNet>(form => {
				post = Encoding.UTF8.GetString(form.WebBrowser.PostData);
				form.WebBrowser.Navigate(new Uri(order).AbsoluteUri);
			});
			Ui.Call(hub, "OpenOrderSite");

			Assert.EndsWith("&providerjson=", post);  // no visit: no rendering provider
			JObject patientJson = JObject.Parse(Uri.UnescapeDataString(post.Split('&')[0].Substring("patientjson=".Length).Replace('+', ' ')));
			Assert.Equal(("O'Brien", "Said \"no\" to C:\\temp\r\nthen left", ""), ((string)patientJson["lname"], (string)patientJson["notes"], (string)patientJson["workPhone"]));
			RelAttachmentGroup saved = ObjectContext.Table(typeof(RelAttachmentGroup)).Cast<RelAttachmentGroup>().Single(r => r.PersonUid == patient.PersonUid);
			Assert.Equal((Guid.Empty, SystemGuid.AttachmentTypeAssessmentForms), (saved.VisitUid, saved.AttachmentGroup.AttachmentTypeUid));
			Guid attachmentUid = saved.AttachmentGroup.AttachmentAttachmentGroup.Single().AttachmentUid;
			Assert.NotNull(context.GetObjectFromTable<AttachmentApproval>(attachmentUid, ObjectContext.LoadRules.TableAndView));
		}
	}
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using cyviRix.Jalderia.AddIns;
using cyviRix.Prm.AddIns;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Find;
using Neo.Core;
using Xunit;

namespace AddIns.Tests {
	/// <summary>Card scanning: the licence check, then (behind it) the settings, the scanner choice, the scan and the review.</summary>
	public class CSSNTests : IDisposable {
		readonly string dir = Path.Combine(Path.GetTempPath(), "cssn-tests-" + Guid.NewGuid().ToString("N"));
		const string Config = "config=custom;scanorientation=horizontal;cardsize=default;cardsizehorizontal=360;cardsizevertical=220;"
			+ "resolution=medium;dpi=300;saveorientation={0};imageonly=false;forcetwain=false;autocrop=false;color=true;wait=3";

		public CSSNTests() { Directory.CreateDirectory(dir); }

		public void Dispose() {
			foreach (string name in new[] { "CSSN_FRONT_IMAGE", "CSSN_BACK_IMAGE", "CSSN_SCANNERS" }) Environment.SetEnvironmentVariable(name, null);
			Directory.Delete(dir, true);
		}

		/// <summary>A card on the scanner: front and back images and the text the OCR reads from it.</summary>
		void PutCard(Color front, Color back, params string[] text) {
			Environment.SetEnvironmentVariable("CSSN_FRONT_IMAGE", Image(Path.Combine(dir, "front.png"), front));
			Environment.SetEnvironmentVariable("CSSN_BACK_IMAGE", Image(Path.Combine(dir, "back.png"), back));
			File.WriteAllLines(Path.Combine(dir, "front.txt"), text);
		}

		static string Image(string file, Color color) {
			using (Bitmap b = new Bitmap(360, 220)) {
				using (Graphics g = Graphics.FromImage(b)) g.Clear(color);
				b.Save(file, ImageFormat.Png);
			}
			return file;
		}

		static ListAddIn AddIn(string name, string data) {
			return new ObjectContext().Add(new ListAddIn { Name = name, Data = data });
		}

		static Type AddInType(string name) { return typeof(CSSNScanner).Assembly.GetType("cyviRix.Prm.AddIns." + name, true); }

		static CSSNTwainInterfaceBase CreateScanner(string device, Type addIn, bool forceTwain = false) {
			return (CSSNTwainInterfaceBase)Ui.Call(AddInType("CSSNScannerFactory"), "CreateScanner", device, addIn, false, forceTwain);
		}

		/// <summary>Initializes the scanner as Import does; the SDK refuses the placeholder key (its message is
		/// answered), and the test goes on behind that check with the libraries the rest of Initialize makes.</summary>
		static void InitializeBehindLicence(CSSNTwainInterfaceBase scanner, string data) {
			CSSNCore.LicenseKey = "CSSN_LICENSE_KEY";
			Ui.WhenShown<Form>(f => f.DialogResult = DialogResult.OK, "");
			Assert.True(scanner.Initialize(null, new CSSNAddInData(data)) < 0);
			void Set(string name, object value) { Ui.Field(scanner.GetType(), name)?.SetValue(scanner, value); }
			Set("imageFaceFile", Path.GetTempFileName());
			Set("barcode", new NetScanW.CBarCodeClass());
			Set("barCodeEx", new NetScanWex.CBarCodeClass());
			Set("idData", new NetScanW.IdDataClass());
			Set("idDataEx", new NetScanWex.IdDataClass());
			Set("med", new NetMedicSdkCOM.MedClass());
		}

		/// <summary>The review step of Import, run on a scan: the dialog is answered by <paramref name="answer"/>.</summary>
		class Review<T> : IDisposable where T : CSSNScanner, new() {
			readonly T addIn = new T();
			public readonly List<IAddIn_AttachmentInfo> Attachments = new List<IAddIn_AttachmentInfo>();
			public Dictionary<string, object> Data;

			public bool Run(CSSNTwainInterfaceBase scanner, string config, Action<CSSNFormOCRImageDataMapping> answer) {
				Ui.Field(typeof(CSSNScanner), "scannerList").SetValue(addIn, Activator.CreateInstance(AddInType("CSSNControlScannerList"), AddIn(typeof(T).Name, config).AddInUid));
				IAddIn_AttachmentInfo card = new IAddIn_AttachmentInfo();
				card.filename = "card";
				Attachments.Add(card);
				Ui.WhenShown(answer);
				object[] args = { Attachments, Data, scanner, card, new Dictionary<string, object>(Data), null, null };
				bool result = (bool)Ui.Call(addIn, "OCRComplete", args);
				Data = (Dictionary<string, object>)args[1];
				return result;
			}

			public void Dispose() { addIn.Dispose(); }
		}

		static void Click(Form form, string button) { ((Button)Ui.Field(form.GetType(), button).GetValue(form)).PerformClick(); }

		static Image Picture(Control viewer, string box) { return ((PictureBox)Ui.Field(viewer.GetType(), box).GetValue(viewer)).Image; }

		static void Drop(CSSNFormOCRImageDataMapping form, string box, string text) {
			Control data = form.OCRDataControl.Control;
			Ui.Call(Ui.Field(data.GetType(), box).GetValue(data), "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.Text, text), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
		}

		static Size SizeOf(byte[] jpeg) {
			using (Image image = System.Drawing.Image.FromStream(new MemoryStream(jpeg))) return image.Size;
		}

		[Fact]
		public void ImportStopsAtTheLicenceCheck() {
			foreach (Type kind in new[] { typeof(CSSNDriverLicenseImport), typeof(CSSNInsuranceCardImport) }) {
				CSSNScanner addIn = (CSSNScanner)Activator.CreateInstance(kind);
				addIn.Init(AddIn("CSSN", ""), null);
				Guid type = Guid.Empty;
				Assert.False(addIn.Import(out IAddIn_AttachmentInfo[] infos, ref type, out bool summary, out Dictionary<string, object> data));
				Assert.Null(infos);
				addIn.Dispose();
			}
			using (CSSNScanner first = new CSSNDriverLicenseImport())
			using (CSSNScanner second = new CSSNInsuranceCardImport()) {
				second.Init(AddIn("CSSN", ""), null);
				bool inUse = false;
				Ui.WhenShown<Form>(f => { inUse = true; f.DialogResult = DialogResult.OK; }, "");
				Guid type = Guid.Empty;
				Assert.False(second.Import(out IAddIn_AttachmentInfo[] infos, ref type, out bool summary, out Dictionary<string, object> data));
				Assert.True(inUse);
			}
		}

		[Fact]
		public void DriverLicenseScanAndReviewGiveCardAndPhoto() {
			PutCard(Color.LightBlue, Color.Gray, "NameFirst=JOHN", "NameLast=SMITH", "Address=12  MAIN ST", "City=COLUMBUS", "State=OH",
				"Zip=43004-1234", "Sex=M", "license=SM123456", "DateOfBirth=05-14-1985", "Barcode=ANSI 636023", "Face=10,40,100,120");
			string config = string.Format(Config, "horizontal");
			using (CSSNTwainInterfaceBase scanner = CreateScanner("ScanShell 800DX", typeof(CSSNDriverLicenseImport)))
			using (Review<CSSNDriverLicenseImport> review = new Review<CSSNDriverLicenseImport>()) {
				InitializeBehindLicence(scanner, config);
				Assert.True(scanner.ScanDocument(out review.Data) >= 0);
				Assert.Equal("John", review.Data["FirstName"]);
				Assert.Equal(new DateTime(1985, 5, 14), review.Data["Birthdate"]);
				Assert.True((bool)review.Data["BarcodeRead"]);
				Assert.Equal(new Size(100, 120), ((Bitmap)review.Data["AttachmentImage"]).Size);
				Assert.Equal(new Size(720, 220), scanner.ImageSideAB.Size);

				Assert.True(review.Run(scanner, config, form => {
					Assert.Equal("Driver License OCR Mapping", form.Text);
					((CheckBox)Ui.Field(form.GetType(), "cbCropPhoto").GetValue(form)).Checked = true;
					Click(form, "buttonRotateImage90");
					// A disposed cropper no longer follows the mouse over the picture.
					ControlImageCropper cropper = ((CSSNControlOCRImageViewer)form.Control).imageCropper;
					int crops = 0;
					cropper.NewCroppedImage += (s, e) => crops++;
					cropper.Dispose();
					Ui.Call(Ui.Field(form.Control.GetType(), "pbImage").GetValue(form.Control), "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 5, 5, 0));
					Assert.Equal(0, crops);
					form.OKButton.PerformClick();
				}));
				Assert.Equal("43004", review.Data["Zip"]);
				Assert.Equal(1, review.Data["PhotoIndex"]);
				Assert.Equal(new[] { "Driver License.jpg", "patient photo.jpg" }, review.Attachments.Select(a => a.filename));
				Assert.Equal(new Size(220 + 360, 360), SizeOf(review.Attachments[0].buffer));
				Assert.NotEqual(new Size(100, 120), SizeOf(review.Attachments[1].buffer));
				Assert.Equal("jpg", review.Attachments[1].thumbnailContentType);
			}
		}

		[Fact]
		public void InsuranceCardScanIsSwappedGrayStackedAndReviewed() {
			PutCard(Color.White, Color.Yellow, "FrontSide=1", "NameFirst=MARY", "NameLast=JONES", "PlanProvider=Aetna", "PlanType=PPO",
				"MemberID=W123", "GroupNumber=G456", "CopayOV=$20", "CopaySP=$40", "CopayUC=$75", "AddressStreet=PO BOX 1234", "AddressCity=HARTFORD", "AddressState=CT", "AddressZip=06156-0001");
			Environment.SetEnvironmentVariable("CSSN_SCANNERS", "Canon DR-C225");
			string config = string.Format(Config, "vertical").Replace("color=true", "color=false");
			using (CSSNTwainInterfaceBase scanner = CreateScanner("Canon DR-C225", typeof(CSSNInsuranceCardImport)))
			using (Review<CSSNInsuranceCardImport> review = new Review<CSSNInsuranceCardImport>()) {
				InitializeBehindLicence(scanner, config);
				Assert.True(scanner.ScanDocument(out review.Data) >= 0);
				Assert.Equal("Aetna/PPO", review.Data["Insurance_Provider"]);
				Assert.Equal("1234", review.Data["Claims_POBOX"]);
				Assert.Equal(Color.FromArgb(170, 170, 170).ToArgb(), scanner.ImageSideA.GetPixel(5, 5).ToArgb());
				Assert.Equal(new Size(360, 440), scanner.ImageSideAB.Size);

				Assert.True(review.Run(scanner, config, form => {
					Click(form, "buttonSwapImages");
					Click(form, "buttonRotateLeft");
					Assert.True(form.rbBackSide.Checked);
					CSSNControlOCRImageViewer viewer = (CSSNControlOCRImageViewer)form.Control;
					for (int swap = 0; swap < 2; swap++) {
						viewer.SwapImages();
						Assert.Same(Picture(viewer, "pbImageRight"), Picture(viewer, "pbImage"));
					}
					// Values dropped onto boxes that do not have the focus.
					Drop(form, "_textBoxMemberID", "W123");
					Drop(form, "_textBoxPrimaryCopay", "$25");
					Drop(form, "textAddress", "PO Box 1234");
					form.OKButton.PerformClick();
				}));
				Assert.Equal(Color.White.ToArgb(), scanner.ImageSideA.GetPixel(5, 5).ToArgb());
				Assert.Equal("$25", review.Data["Office_Copay"]);
				Assert.Equal("W123", review.Data["ID_Number"]);
				Assert.Equal("G456", review.Data["Group_Number"]);
				Assert.Equal("$75", review.Data["Other_Copay"]);
				Assert.Equal("PO Box 1234", review.Data["Insurance_Address"]);
				Assert.Equal("06156", review.Data["Insurance_Zip"]);
				Assert.Equal(new[] { "Insurance Card.jpg" }, review.Attachments.Select(a => a.filename));
			}
		}

		/// <summary>Opens the "CSSNScanner" find as the host does; its control brings ListScanner up to the installed scanners.</summary>
		static ControlFindGeneric FindScanners() {
			ControlFindGeneric find = FindTables.CreateControl(null, new SelectedItemsCollection(), "CSSNScanner", new ReadXmlFindAttributes { FindTableName = "CSSNScanner" });
			((ControlFindScanner)find).RefrshScannerList();
			return find;
		}

		static string[] Scanners(string machine) {
			return new ListScannerFactory(null).FindAllObjects().Where(s => s.MachineName == machine).Select(s => s.Name).OrderBy(n => n).ToArray();
		}

		[Fact]
		public void FindScannerSyncsThisMachinesScanners() {
			ObjectContext context = new ObjectContext();
			string other = "PC-" + Guid.NewGuid().ToString("N");
			context.Add(new ListScanner { Name = "Old Scanner", MachineName = Environment.MachineName });
			context.Add(new ListScanner { Name = "Kept", MachineName = other });
			context.Add(new ListScanner { Name = "Nameless", MachineName = "" });
			Environment.SetEnvironmentVariable("CSSN_SCANNERS", "ScanShell 800DX;Canon DR-C225");
			ControlFindGeneric find = FindScanners();
			Assert.Equal(new[] { "Canon DR-C225", "ScanShell 800DX" }, Scanners(Environment.MachineName));
			Assert.Equal(new[] { "Kept" }, Scanners(other));
			Assert.Empty(Scanners(""));
			find.Access.FindByName("scan");
			find.ShowResults();
			Assert.Equal(1, find.Spread.RowCount);

			Environment.SetEnvironmentVariable("CSSN_SCANNERS", null);
			FindScanners();
			Assert.Empty(Scanners(Environment.MachineName));
		}

		static object Get(object target, string name) { return target.GetType().GetProperty(name).GetValue(target, null); }

		[Fact]
		public void ScannerSettingsLoadChangeAndSave() {
			Environment.SetEnvironmentVariable("CSSN_SCANNERS", "ScanShell 800DX;Canon DR-C225");
			FindScanners();
			Guid canon = new ListScannerFactory(null).FindFirst("Name={0} and MachineName={1}", "Canon DR-C225", Environment.MachineName).RowUid;
			Guid scanShell = new ListScannerFactory(null).FindFirst("Name={0} and MachineName={1}", "ScanShell 800DX", Environment.MachineName).RowUid;
			ListAddIn row = AddIn("CSSN Insurance Card", "config=custom;scanorientation=vertical;cardsize=custom;cardsizecustomhorizontal=300;"
				+ "cardsizecustomvertical=250;resolution=high;saveorientation=vertical;scanneruid" + Environment.MachineName + "=" + canon);
			Control list = (Control)Activator.CreateInstance(AddInType("CSSNControlScannerList"), row.AddInUid);
			string loaded = null;
			bool collapsed = true;
			using (FormEdit form = new FormEdit("CSSN Scanner List", Guid.Empty, list)) {
				Ui.WhenShown<FormEdit>(f => {
					loaded = Ui.Call(list, "Data") as string;
					((RadioButton)Ui.Field(list.GetType(), "rbConfigDefault").GetValue(list)).Checked = true;
					((FindTextControl)Ui.Field(list.GetType(), "findDevice").GetValue(list)).LoadData(scanShell);
					collapsed = f.Height < f.MinimumSize.Height;
					((Button)f.AcceptButton).PerformClick();
				});
				Assert.Equal(DialogResult.OK, form.ShowDialog());
			}
			Assert.False(collapsed);
			CSSNAddInData before = new CSSNAddInData(loaded);
			Assert.Equal("300", before.GetProperty("cardsizehorizontal"));
			Assert.Equal("250", before.GetProperty("cardsizevertical"));
			Assert.Equal("600", before.GetProperty("dpi"));
			Assert.Equal("ScanShell 800DX", Get(list, "ScannerName"));

			Ui.Call(list, "SaveConfigData");
			CSSNAddInData saved = new CSSNAddInData(row.Data);
			Assert.Equal("default", saved.GetProperty("config"));
			Assert.Equal("autodetect", saved.GetProperty("scanorientation"));
			Assert.Equal("220", saved.GetProperty("cardsizehorizontal"));
			Assert.Equal("300", saved.GetProperty("dpi"));
			Assert.Equal(scanShell.ToString(), saved.GetProperty("scanneruid" + Environment.MachineName));
		}

		[Fact]
		public void FactoryChoosesTheScannerByDeviceAndCardType() {
			Assert.Equal("CSSNScanShellDL", CreateScanner("ScanShell 800DX", typeof(CSSNDriverLicenseImport)).GetType().Name);
			Assert.Equal("CSSNScanShellMedical", CreateScanner("scanshell 3100", typeof(CSSNInsuranceCardImport)).GetType().Name);
			Assert.Equal("CSSNTwainInterfaceDL", CreateScanner("ScanShell 800DX", typeof(CSSNDriverLicenseImport), true).GetType().Name);
			Assert.Equal("CSSNTwainInterfaceMedical", CreateScanner("Canon DR-C225", typeof(CSSNInsuranceCardImport)).GetType().Name);
		}

		[Fact]
		public void AddInDataParsesAndWritesKeyValuePairs() {
			CSSNAddInData data = new CSSNAddInData(" dpi = 300 ;imageonly=true;;wait");
			Assert.Equal("300", data.GetProperty("dpi"));
			Assert.Equal("", data.GetProperty("wait"));
			Assert.Equal("", data.GetProperty("missing"));
			Assert.True(data.SetProperty("dpi", "600"));
			Assert.False(data.SetProperty("", "x"));
			data.RemoveProperty("imageonly");
			Assert.Equal("dpi=600;wait=", data.GetPropertiesString());
			Assert.Equal("", new CSSNAddInData(null).GetPropertiesString());
		}

		[Fact]
		public void ScanStopsWithoutAScannerOrAReadableCard() {
			string config = string.Format(Config, "horizontal");
			using (CSSNTwainInterfaceBase scanner = CreateScanner("ScanShell 800DX", typeof(CSSNDriverLicenseImport))) {
				InitializeBehindLicence(scanner, config);
				Ui.WhenShown<Form>(f => f.DialogResult = DialogResult.OK, "");
				Assert.True(scanner.ScanDocument(out Dictionary<string, object> data) < 0);
				Assert.Null(data);

				PutCard(Color.White, Color.White);
				File.Delete(Path.Combine(dir, "front.txt"));
				Ui.WhenShown<Form>(f => f.DialogResult = DialogResult.OK, "");
				Assert.True(scanner.ScanDocument(out data) < 0);
				Assert.Null(data);
			}
		}
	}
}

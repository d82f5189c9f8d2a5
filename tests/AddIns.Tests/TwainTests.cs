using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using cyviRix.Prm.AddIns;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Find;
using Neo.Core;
using Vintasoft.Twain;
using Xunit;

namespace AddIns.Tests {
	/// <summary>
	/// TWAIN page scan (FileScan, FormScan) and the find of TWAIN sources (ControlFindTwain). FileScan's
	/// constructor only registers the TWAIN library, which refuses the registration: the tests past it
	/// make the add-in without its constructor and run Import, answering the dialogs as the user would.
	/// </summary>
	public class TwainTests : IDisposable {
		readonly string folder = Path.Combine(Path.GetTempPath(), "twain-tests-" + Guid.NewGuid().ToString("N"));
		readonly ObjectContext context = new ObjectContext();
		readonly ListAttachmentType referral, scanned;
		readonly ListMisc png, pdf;

		public TwainTests() {
			Directory.CreateDirectory(folder);
			Environment.SetEnvironmentVariable("PRM_PERSONAL_STORAGE", Path.Combine(folder, "storage"));
			Environment.SetEnvironmentVariable("TWAIN_SOURCES", "Fujitsu fi-7160;Fujitsu fi-800R;Canon DR-C225");
			Environment.SetEnvironmentVariable("TWAIN_PAGES", string.Join(Path.PathSeparator.ToString(), Page("page1.png", Color.Red), Page("page2.png", Color.Blue)));
			foreach (ListAttachmentType row in context.All<ListAttachmentType>().ToList()) row.Delete();
			foreach (ListMisc row in context.All<ListMisc>().ToList()) row.Delete();
			referral = context.Add(new ListAttachmentType { Name = "Referral Letter" });
			scanned = context.Add(new ListAttachmentType { Name = "Scanned Document" });
			png = context.Add(new ListMisc { ListType = "ImageFormat", Name = "PNG", Tag = "png" });
			pdf = context.Add(new ListMisc { ListType = "ImageFormat", Name = "PDF", Tag = "pdf" });
		}

		public void Dispose() {
			foreach (string name in new[] { "PRM_PERSONAL_STORAGE", "TWAIN_SOURCES", "TWAIN_PAGES" }) Environment.SetEnvironmentVariable(name, null);
			Directory.Delete(folder, true);
		}

		string Page(string name, Color color) {
			string file = Path.Combine(folder, name);
			using (Bitmap bitmap = new Bitmap(200, 100)) {
				using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(color);
				bitmap.Save(file, ImageFormat.Png);
			}
			return file;
		}

		/// <summary>Clicks the find control's "..." button, types <paramref name="typed"/> into the find dialog and takes its first row.</summary>
		static void Pick(Form form, string control, string typed) {
			Ui.WhenShown<FormFind>(find => {
				find.ControlFind.Controls.OfType<PrmTextBox>().First(box => box.Visible).Text = typed;
				((Button)find.AcceptButton).PerformClick();
			});
			((FindTextControl)form.Controls.Find(control, true)[0]).Controls.OfType<Button>().First().PerformClick();
		}

		static void Click(Form form, string button) { ((Button)form.Controls.Find(button, true)[0]).PerformClick(); }

		/// <summary>Runs FileScan.Import past the registration; <paramref name="answer"/> fills in the scan dialog.</summary>
		bool Import(Action<FormScan> answer, out IAddIn_AttachmentInfo[] infos, out Guid type) {
			FileScan scan = (FileScan)FormatterServices.GetUninitializedObject(typeof(FileScan));
			scan.Init(new ListAddIn(), null);
			Ui.WhenShown(answer);
			type = Guid.Empty;
			return scan.Import(out infos, ref type, out bool summary, out Dictionary<string, object> data);
		}

		static void Choose(FormScan form, string device, string format, string type) {
			Pick(form, "findTwainDevice", device);
			Pick(form, "findImageFormat", format);
			Pick(form, "findAttachmentType", type);
		}

		[Fact]
		public void FileScanIsStoppedByTheRefusedTwainRegistration() {
			Assert.Throws<TwainLicenseException>(() => new FileScan());
		}

		[Fact]
		public void FileScanGivesOneImageAttachmentPerPageAndSkipsAFailedPage() {
			string bad = Path.Combine(folder, "bad.png");
			File.WriteAllText(bad, "not an image");
			Environment.SetEnvironmentVariable("TWAIN_PAGES", Environment.GetEnvironmentVariable("TWAIN_PAGES") + Path.PathSeparator + bad);
			Ui.WhenShown<Form>(box => box.Close(), "");

			Assert.True(Import(form => { Choose(form, "fujitsu fi-8", "PNG", "Referral"); Click(form, "_buttonOK"); }, out IAddIn_AttachmentInfo[] infos, out Guid type));

			Assert.Equal(referral.RowUid, type);
			Assert.Equal(new[] { "Referral Letter/png", "Referral Letter/png" }, infos.Select(i => i.filename + "/" + i.contentType));
			Color[] colors = infos.Select(i => {
				Assert.Equal("IEND", Encoding.ASCII.GetString(i.buffer, i.buffer.Length - 8, 4));
				using (Bitmap page = new Bitmap(new MemoryStream(i.buffer))) return page.GetPixel(100, 50);
			}).ToArray();
			Assert.True(colors[0].R > 200 && colors[0].B < 50, "first page is the red one");
			Assert.True(colors[1].B > 200 && colors[1].R < 50, "second page is the blue one");
		}

		[Fact]
		public void FileScanGivesOnePdfOfAllPagesWithAJpegThumbnail() {
			Assert.True(Import(form => { Choose(form, "Canon", "PDF", "Scanned"); Click(form, "buttonDefaultScan"); }, out IAddIn_AttachmentInfo[] infos, out Guid type));

			IAddIn_AttachmentInfo info = Assert.Single(infos);
			Assert.Equal(scanned.RowUid, type);
			Assert.Equal("Scanned Document/pdf/.jpg", info.filename + "/" + info.contentType + "/" + info.thumbnailContentType);
			string text = Encoding.ASCII.GetString(info.buffer);
			Assert.StartsWith("%PDF-", text);
			Assert.EndsWith("%%EOF\n", text, StringComparison.Ordinal);
			Assert.Contains("/Count 2", text);
			using (Image thumbnail = Image.FromStream(new MemoryStream(info.thumbnailBuffer))) Assert.Equal(ImageFormat.Jpeg, thumbnail.RawFormat);
		}

		[Fact]
		public void FileScanCancelOrAMissingTwainManagerGivesFalse() {
			Assert.False(Import(form => Click(form, "_buttonCancel"), out IAddIn_AttachmentInfo[] infos, out Guid type));
			Assert.Null(infos);

			Ui.WhenShown<Form>(box => box.Close(), "");
			Assert.False(Import(form => {
				Choose(form, "Fujitsu fi-7160", "PNG", "Scanned");
				Environment.SetEnvironmentVariable("TWAIN_PAGES", null);
				Click(form, "_buttonOK");
			}, out infos, out type));
			Assert.Null(infos);
		}

		[Fact]
		public void FormScanKeepsAskingForRequiredFieldsAndRemembersTheChoice() {
			bool openWithoutType = false;
			using (FormScan form = new FormScan()) {
				Ui.WhenShown<FormScan>(f => {
					Pick(f, "findTwainDevice", "Fujitsu fi-800R");
					Pick(f, "findImageFormat", "PDF");
					Click(f, "_buttonOK");
					openWithoutType = f.Visible;
					Pick(f, "findAttachmentType", "Referral");
					Click(f, "_buttonOK");
				});
				Assert.Equal(DialogResult.OK, form.ShowDialog());
			}
			Assert.True(openWithoutType, "with no attachment type the dialog stays open");
			using (FormScan form = new FormScan()) {
				Ui.WhenShown<FormScan>(f => Click(f, "_buttonOK"));
				Assert.Equal(DialogResult.OK, form.ShowDialog());
				Assert.Equal(new object[] { "Fujitsu fi-800R", "pdf", referral.RowUid, "Referral Letter", false },
					new object[] { form.TwainDevice, form.ImageFormat, form.AttachmentTypeUid, form.Filename, form.DefaultScan });
			}
		}

		[Fact]
		public void ControlFindTwainListsTheSourcesThatStartWithTheTypedText() {
			ControlFindGeneric control = FindTables.CreateControl(null, new SelectedItemsCollection(), "TwainDevice", new ReadXmlFindAttributes());
			Assert.IsType<ControlFindTwain>(control);
			string[] Names(string typed) {
				control.Access.FindByName(typed);
				control.ShowResults();
				return Enumerable.Range(0, control.Spread.RowCount).Select(row => control.Spread.GetValue(control.Spread.GetDataObjectForRow<object>(row), "Name")).ToArray();
			}

			Assert.Equal(new[] { "Fujitsu fi-7160", "Fujitsu fi-800R", "Canon DR-C225" }, Names(null));
			Assert.Equal(new[] { "Fujitsu fi-7160", "Fujitsu fi-800R" }, Names("fujitsu"));
			Assert.Equal(new[] { "Fujitsu fi-7160" }, Names("Fujitsu fi-7160"));
			Assert.Empty(Names("Epson"));

			Names("Canon");
			Assert.True(control.SelectRow(0));
			Assert.Equal(new[] { "Canon DR-C225", Guid.Empty.ToString(), "0" }, new[] { control.SelectedItems[0].Name, control.SelectedItems[0].GuidKey.ToString(), control.SelectedItems[0].Tag });
		}
	}
}

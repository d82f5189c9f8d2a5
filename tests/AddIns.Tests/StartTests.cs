using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Prm.AddIns;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using Neo.Core;
using Xunit;

namespace AddIns.Tests {
	public class StartTests {
		static string Folder() {
			string folder = Path.Combine(Path.GetTempPath(), "addins-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		/// <summary>Types the files into the open-file dialog and presses Open, as the user does.</summary>
		static void PickFiles(params string[] paths) {
			Ui.WhenShown<Form>(form => {
				Control name = Ui.All(form).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown);
				name.Text = string.Join(" ", paths.Select(p => "\"" + p + "\""));
				Ui.All(form).OfType<Button>().First(b => b.Text == "Open").PerformClick();
			}, "Attach a file");
		}

		[Fact]
		public void FileImportAttachesEachPickedFileWithThumbnailForImages() {
			string folder = Folder();
			string image = Path.Combine(folder, "knee.png"), text = Path.Combine(folder, "notes.txt");
			using (Bitmap bitmap = new Bitmap(300, 200)) bitmap.Save(image, ImageFormat.Png);
			File.WriteAllText(text, "Follow-up in two weeks.");
			FileImport addIn = new FileImport();
			addIn.Init(new ListAddIn(), null);
			PickFiles(image, text);
			bool result = Ui.Import(addIn, out IAddIn_AttachmentInfo[] infos, out Guid type);
			Assert.True(result);
			Assert.Equal(Guid.Empty, type);
			Assert.Equal(new[] { "knee/.png", "notes/.txt" }, infos.Select(i => i.filename + "/" + i.contentType).OrderBy(s => s));
			IAddIn_AttachmentInfo png = infos.Single(i => i.filename == "knee");
			Assert.Equal(File.ReadAllBytes(image), png.buffer);
			Assert.Equal(".jpg", png.thumbnailContentType);
			using (Image thumbnail = Image.FromStream(new MemoryStream(png.thumbnailBuffer))) Assert.True(thumbnail.Width <= 96 && thumbnail.Height <= 96);
			Assert.Null(infos.Single(i => i.filename == "notes").thumbnailBuffer);
		}

		[Fact]
		public void FileImportRefusesFilesOverThePracticeSizeLimitAndKeepsTheRest() {
			string folder = Folder();
			string big = Path.Combine(folder, "big.bin"), small = Path.Combine(folder, "small.txt");
			File.WriteAllBytes(big, new byte[1000001]);
			File.WriteAllText(small, "x");
			PrmApplication.ApplicationContext.CurrentUser.SetPracticeSetting("MaxImportDocumentSize", "1");
			try {
				FileImport addIn = new FileImport();
				addIn.Init(new ListAddIn(), null);
				PickFiles(big, small);
				bool refused = false;
				Ui.WhenShown<Form>(form => { refused = true; form.Close(); }, "Document Not Imported");
				bool result = Ui.Import(addIn, out IAddIn_AttachmentInfo[] infos, out Guid type);
				Assert.True(result);
				Assert.True(refused);
				Assert.Equal(new[] { "small" }, infos.Select(i => i.filename));
			} finally {
				PrmApplication.ApplicationContext.CurrentUser.SetPracticeSetting("MaxImportDocumentSize", "20");
			}
		}

		[Fact]
		public void FileImportCancelledGivesFalse() {
			FileImport addIn = new FileImport();
			addIn.Init(new ListAddIn(), null);
			Ui.WhenShown<Form>(form => Ui.All(form).OfType<Button>().First(b => b.Text == "Cancel").PerformClick(), "Attach a file");
			bool result = Ui.Import(addIn, out IAddIn_AttachmentInfo[] infos, out Guid type);
			Assert.False(result);
		}

		[Fact]
		public void VoiceCaptureGivesOneDictationAttachment() {
			IAddInAttachment addIn = new VoiceCapture();
			addIn.Init(new ListAddIn(), null);
			bool result = Ui.Import(addIn, out IAddIn_AttachmentInfo[] infos, out Guid type);
			Assert.True(result);
			Assert.Equal(SystemGuid.AttachmentType_Dictation, type);
			Assert.Equal(new[] { "voice/wav" }, infos.Select(i => i.filename + "/" + i.contentType));
		}

		[Fact]
		public void GraphicNoteAttachesThePickedNoteAndCancelGivesFalse() {
			ObjectContext context = new ObjectContext();
			context.Add(new ListGraphicNote { Name = "Zz knee diagram", AttachmentContentType = ".gnote" });
			ListGraphicNote face = context.Add(new ListGraphicNote { Name = "Zz face", AttachmentContentType = ".facenote" });
			GraphicNote addIn = new GraphicNote();
			addIn.Init(new ListAddIn(), null);
			Ui.WhenShown<FormFind>(form => { Ui.All(form).OfType<TextBox>().First(t => t.Visible).Text = "Zz f"; form.AcceptButton.PerformClick(); });
			bool result = Ui.Import(addIn, out IAddIn_AttachmentInfo[] infos, out Guid type);
			Assert.True(result);
			Assert.Equal(("Zz face", face.RowUid, ".facenote"), (infos[0].filename, infos[0].graphicNoteUid, infos[0].contentType));

			Ui.WhenShown<FormFind>(form => form.CancelButton.PerformClick());
			result = Ui.Import(addIn, out infos, out type);
			Assert.False(result);
		}

		[Fact]
		public void SignConsentFormGivesTheSignedDocumentOfThePickedForm() {
			ObjectContext context = new ObjectContext();
			context.Add(new ListConsentForm { Name = "Surgery consent", Text = "I agree to the procedure." });
			Person person = context.Add(new Person { FirstName = "Ann", LastName = "Lee" });
			SignConsentForm addIn = new SignConsentForm();
			addIn.Init(context.Add(new ListAddIn()), null);
			addIn.Patient = context.Add(new Patient { Person = person });
			Ui.WhenShown<FormFind>(form => { Ui.All(form).OfType<TextBox>().First(t => t.Visible).Text = "Surgery"; form.AcceptButton.PerformClick(); });
			bool result = Ui.Import(addIn, out IAddIn_AttachmentInfo[] infos, out Guid type);
			Assert.True(result);
			Assert.Equal("Surgery consent", infos.Single().filename);
			Assert.Contains("Signed by Ann Lee", System.Text.Encoding.UTF8.GetString(infos[0].buffer));
		}

		static bool Swipe(IAddInCardReader reader, string swipe) {
			bool done = false;
			foreach (char ch in swipe) done = reader.readCard(ch.ToString(), null);
			return done;
		}

		[Fact]
		public void CardSwipeParsesBothTracksAndReadsASecondCardAfterReset() {
			IAddInCardReader reader = new CardSwipe();
			Assert.False(reader.readCard("%", null));
			reader.reset();
			Assert.True(Swipe(reader, "%B4111111111111111^DOE/JOHN^25121010000000000000?;4111111111111111=25121010000000000000?"));
			Assert.Equal(new[] { "DOE", "JOHN", "4111111111111111", "25", "12", "12/25", "B4111111111111111^DOE/JOHN^25121010000000000000", "4111111111111111=25121010000000000000" },
				new[] { reader.LastName, reader.FirstName, reader.AccountNo, reader.ExpirationYear, reader.ExpirationMonth, reader.ExpirationDate, reader.Track1, reader.Track2 });
			Assert.True(reader.Done);
			reader.reset();
			Assert.False(reader.Done);
			Assert.True(Swipe(reader, "%B5500000000000004^SMITH^27031010000000000000?;5500000000000004=27031010000000000000?"));
			Assert.Equal(new[] { "SMITH", "", "5500000000000004", "03/27" }, new[] { reader.LastName, reader.FirstName, reader.AccountNo, reader.ExpirationDate });
			reader.reset();
			Assert.False(Swipe(reader, "%B4111111111111111^DOE/JOHN^?;?"));  // track 1 cut short after the name: not read
			Assert.False(reader.Done);
		}
	}
}

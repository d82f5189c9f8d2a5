using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using CANFIELDSDKLib;
using cyviRix.Prm.AddIns;
using cyviRix.Prm.AddIns.AcquisitionDevices.CCD;
using cyviRix.Prm.AddIns.CanfieldSdkApp;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI;
using Neo.Core;
using Xunit;

namespace AddIns.Tests {
	public class CCDTests {
		const string Hl7 = "urn:hl7-org:v3";
		readonly ObjectContext context = new ObjectContext();

		public CCDTests() {
			if (context.GetObjectFromTable<ListCDASection>(SystemGuid.CdaSectionC32, ObjectContext.LoadRules.Optimistic) == null) {
				context.Add(new ListCDASection { RowUid = SystemGuid.CdaSectionC32, Name = "HITSP C32", TemplateIds = "2.16.840.1.113883.10.20.1;2.16.840.1.113883.3.88.11.32.1" });
				context.Add(new ListCDASection { RowUid = SystemGuid.CdaSectionCcda, Name = "C-CDA", TemplateIds = "2.16.840.1.113883.10.20.22.1.1;2.16.840.1.113883.10.20.22.1.2" });
			}
		}

		Patient NewPatient(string last, string first, DateTime? birth, string externalId, string zip = "62701") {
			Person person = context.Add(new Person { LastName = last, FirstName = first, Birthdate = birth, Gender = context.Add(new ListGender { ANSICode = "F", Name = "Female" }) });
			person.Address1 = context.Add(new Address { Address1 = "1 Main St", City = "Springfield", State = "IL", Zip = zip });
			return context.Add(new Patient { Person = person, ExternalID = externalId, MedicalRecordNumber = "MRN-" + externalId });
		}

		static string Temp(string name, string text) {
			string folder = Path.Combine(Path.GetTempPath(), "ccd-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			string path = Path.Combine(folder, name);
			if (text != null) File.WriteAllText(path, text);
			return path;
		}

		static void Click(Form form, string text) { Ui.All(form).OfType<Button>().First(b => b.Text == text).PerformClick(); }

		static string Shown(FormCCDBrowser browser) { return Ui.All(browser).OfType<TextBox>().Single(t => t.Name == "textContent").Text; }

		/// <summary>Answers the choice dialog with Consume (display an external document), then picks the file in the open dialog.</summary>
		static void ConsumeFile(string path) {
			Ui.WhenShown<FormCCD>(dialog => { Ui.All(dialog).OfType<RadioButton>().Single(r => r.Name == "radioConsume").Checked = true; Click(dialog, "OK"); });
			Ui.WhenShown<Form>(open => {
				Ui.All(open).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
				Click(open, "Open");
			}, "Open");
		}

		static XmlNamespaceManager Ns(XmlDocument doc) {
			XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
			ns.AddNamespace("h", Hl7);
			return ns;
		}

		[Fact]
		public void C32GenerateBuildsTheCcdOfThePatientWithItsSectionTemplatePurposeAndPasswordZip() {
			Patient patient = NewPatient("Zoë", "Ann", new DateTime(1980, 2, 3), "E-77");
			string zip = Temp("ccd.zip", null);
			C32_CCD addIn = new C32_CCD { Patient = patient, ZipFileName = zip, ZipPassword = "s3cret" };
			Ui.WhenShown<FormCCD>(dialog => { dialog.radioGenerate.Checked = true; dialog.txtPurpose.Text = "Referral to cardiology"; Click(dialog, "OK"); });
			Assert.True(Ui.Import(addIn, out IAddIn_AttachmentInfo[] infos, out _));
			IAddIn_AttachmentInfo info = Assert.Single(infos);
			Assert.Equal("Continuity of Care Document", info.filename);
			Assert.Equal(".CCD", info.contentType);
			string text = Encoding.UTF8.GetString(info.buffer);
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(text);
			XmlNamespaceManager ns = Ns(doc);
			Assert.NotNull(doc.SelectSingleNode("/h:ClinicalDocument/h:templateId[@root='2.16.840.1.113883.3.88.11.32.1']", ns));
			Assert.Equal("Zoë", doc.SelectSingleNode("//h:recordTarget/h:patientRole/h:patient/h:name/h:family", ns).InnerText);
			Assert.Equal("E-77", doc.SelectSingleNode("//h:recordTarget/h:patientRole/h:id/@extension", ns).Value);
			Assert.Equal("19800203", doc.SelectSingleNode("//h:patient/h:birthTime/@value", ns).Value);
			Assert.Equal("Referral to cardiology", doc.SelectSingleNode("//h:section[h:code/@code='48764-5']/h:text", ns).InnerText);
			using (Ionic.Zip.ZipFile archive = Ionic.Zip.ZipFile.Read(zip)) {
				MemoryStream entry = new MemoryStream();
				archive["CCD.XML"].ExtractWithPassword(entry, "s3cret");
				Assert.Equal(text, Encoding.UTF8.GetString(entry.ToArray()));
				Assert.ThrowsAny<Exception>(() => archive["CCD.XML"].ExtractWithPassword(new MemoryStream(), "wrong"));
			}
		}

		[Fact]
		public void GenerateOnlyUsesTheClassSectionAndShowsTheServerErrorsInsteadOfAttaching() {
			CCDA_CCD ccda = new CCDA_CCD { Patient = NewPatient("Doe", "Jane", new DateTime(1970, 1, 1), "E-1"), GenerateOnly = true };
			Assert.True(Ui.Import(ccda, out IAddIn_AttachmentInfo[] infos, out _));
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(Encoding.UTF8.GetString(infos[0].buffer));
			Assert.Equal(new[] { "2.16.840.1.113883.10.20.22.1.1", "2.16.840.1.113883.10.20.22.1.2" }, doc.SelectNodes("/h:ClinicalDocument/h:templateId/@root", Ns(doc)).Cast<XmlNode>().Select(n => n.Value));

			string shown = null, caption = null;
			Ui.WhenShown<FormCCDBrowser>(browser => { shown = Shown(browser); caption = browser.Text; browser.Close(); });
			C32_CCD noBirthDate = new C32_CCD { Patient = NewPatient("Roe", "Rick", null, "E-2"), GenerateOnly = true };
			Assert.False(Ui.Import(noBirthDate, out infos, out _));
			Assert.Equal("Error: Continuity of Care Document - Rick Roe", caption);
			Assert.Contains("date of birth is required", shown);
		}

		[Fact]
		public void ConsumeComparesTheCcdDemographicsThenAttachesTheFileAfterBothConfirmations() {
			Patient patient = NewPatient("Doe", "Jane", new DateTime(1970, 1, 1), "1001");
			string xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><ClinicalDocument xmlns=\"urn:hl7-org:v3\"><templateId root=\"2.16.840.1.113883.3.88.11.32.1\"/>"
				+ "<recordTarget><patientRole><id root=\"1.2\" extension=\"1001\"/><addr><streetAddressLine>1 main st</streetAddressLine><city>Springfield</city><state>IL</state><postalCode>62704</postalCode></addr>"
				+ "<patient><name><given>Jane</given><family>Doe</family></name><birthTime value=\"19700101120000\"/></patient></patientRole></recordTarget></ClinicalDocument>";
			string file = Temp("referral.xml", xml);
			string comparison = null, warning = null, document = null;
			ConsumeFile(file);
			Ui.WhenShown<FormCCDBrowser>(browser => { comparison = Shown(browser); warning = browser.prmControlWarning1.Text; Click(browser, "Import"); }, "Confirmation: Continuity of Care Document - Jane Doe");
			Ui.WhenShown<FormCCDBrowser>(browser => { document = Shown(browser); browser.buttonOK.PerformClick(); }, "C32 HITSP Continuity of Care Document (C32 CCD)- Jane Doe");
			Assert.True(Ui.Import(new SOCDocument { Patient = patient }, out IAddIn_AttachmentInfo[] infos, out _));
			Assert.Equal(xml, Encoding.UTF8.GetString(Assert.Single(infos).buffer));
			string[] rows = comparison.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
			Assert.Contains("ExternalID | 1001 | 1001 | Ok", rows);
			Assert.Contains("Address1 | 1 main st | 1 Main St | Ok", rows);  // compared without case
			Assert.Contains("Birth Date | 01/01/1970 | 01/01/1970 | Ok", rows);
			Assert.Contains("Zip | 62704 | 62701 | Error", rows);
			Assert.Contains("not matched with the CCD document", warning);
			Assert.Contains("<family>Doe</family>", document);
		}

		[Fact]
		public void ConsumeReadsTheCcrPatientActorAndCancellingTheConfirmationAttachesNothing() {
			Patient patient = NewPatient("Doe", "Jane", new DateTime(1970, 1, 1), "A2");
			string actor = "<Actor><ActorObjectID>{0}</ActorObjectID><Person><Name><CurrentName><Given>{1}</Given><Family>{2}</Family></CurrentName></Name><DateOfBirth><ExactDateTime>{3}</ExactDateTime></DateOfBirth></Person>"
				+ "<Address><Line1>{4}</Line1><City>Springfield</City><State>IL</State><PostalCode>62701</PostalCode></Address></Actor>";
			string file = Temp("record.xml", "<ContinuityOfCareRecord xmlns=\"urn:astm-org:CCR\"><Patient><ActorID>A2</ActorID></Patient><Actors>"
				+ string.Format(actor, "A1", "Gregory", "House", "1959-06-11", "221B Baker St") + string.Format(actor, "A2", "Jane", "Doe", "1971-01-01", "1 Main St") + "</Actors></ContinuityOfCareRecord>");
			string comparison = null;
			ConsumeFile(file);
			Ui.WhenShown<FormCCDBrowser>(browser => { comparison = Shown(browser); Click(browser, "Cancel"); }, "Confirmation: Continuity of Care Record - Jane Doe");
			Assert.False(Ui.Import(new SOCDocument { Patient = patient }, out IAddIn_AttachmentInfo[] infos, out _));
			string[] rows = comparison.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
			Assert.Equal("Field | CCR Data | PRM Data | Verification Status", rows[0]);
			Assert.Contains("Last Name | Doe | Doe | Ok", rows);
			Assert.Contains("First Name | Jane | Jane | Ok", rows);
			Assert.Contains("Address1 | 1 Main St | 1 Main St | Ok", rows);
			Assert.Contains("Birth Date | 01/01/1971 | 01/01/1970 | Error", rows);
		}

		[Fact]
		public void ImportIsFalseOnCancelAndOnAFileThatIsNeitherCcdNorCcr() {
			Patient patient = NewPatient("Doe", "Jane", new DateTime(1970, 1, 1), "1001");
			Ui.WhenShown<FormCCD>(dialog => Click(dialog, "Cancel"));
			Assert.False(Ui.Import(new C32_CCD { Patient = patient }, out IAddIn_AttachmentInfo[] infos, out _));

			string refusal = null;
			ConsumeFile(Temp("note.xml", "<note><to>Jane</to></note>"));
			Ui.WhenShown<Form>(box => { refusal = Ui.MessageText(box); box.Close(); }, "");
			Assert.False(Ui.Import(new SOCDocument { Patient = patient }, out infos, out _));
			Assert.Contains("not a valid HITSP/C32(CCD) or CCR document", refusal);
		}

		[Fact]
		public void DisplayShowsTheAttachedDocumentWithTheCaptionOfItsType() {
			C32_CCD addIn = new C32_CCD { Patient = NewPatient("Doe", "Jane", new DateTime(1970, 1, 1), "1001") };
			string caption = null, shown = null;
			Ui.WhenShown<FormCCDBrowser>(browser => { caption = browser.Text; shown = Shown(browser); browser.buttonOK.PerformClick(); });
			IAddIn_AttachmentInfo info = new IAddIn_AttachmentInfo { buffer = Encoding.UTF8.GetBytes("<ClinicalDocument xmlns=\"urn:hl7-org:v3\"><templateId root=\"2.16.840.1.113883.10.20.1\"/><title>Visit of Zoë</title></ClinicalDocument>") };
			addIn.Display(ref info, true, out bool modified);
			Assert.False(modified);
			Assert.Equal("Continuity of Care Document (CCD) - Jane Doe", caption);
			Assert.Contains("<title>Visit of Zoë</title>", shown);
		}

		[Fact]
		public void TranslatorAddsTheC32TemplateOnceBehindTheStylesheetLine() {
			string before = Directory.GetCurrentDirectory();
			// The client runs from its install folder, where HITSPC32.xslt ships beside the add-ins.
			Directory.SetCurrentDirectory(Path.GetDirectoryName(new Uri(typeof(CCDTranslator).Assembly.CodeBase).LocalPath));
			try {
				Translate();
			} finally {
				Directory.SetCurrentDirectory(before);
			}
		}

		static void Translate() {
			string ccd = "<ClinicalDocument xmlns=\"urn:hl7-org:v3\"><typeId root=\"2.16.840.1.113883.1.3\" extension=\"POCD_HD000040\"/><templateId root=\"2.16.840.1.113883.10.20.1\"/><title>Summary</title></ClinicalDocument>";
			string once = new CCDTranslator().getTransform(ccd);
			Assert.StartsWith("<?xml-stylesheet type=\"text/xsl\" href=\"CCD.xsl\"?>", once);
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(once);
			XmlNamespaceManager ns = Ns(doc);
			Assert.Equal(new[] { "2.16.840.1.113883.3.88.11.32.1", "2.16.840.1.113883.10.20.1" }, doc.SelectNodes("/h:ClinicalDocument/h:templateId/@root", ns).Cast<XmlNode>().Select(n => n.Value));
			Assert.Equal("Summary", doc.SelectSingleNode("/h:ClinicalDocument/h:title", ns).InnerText);
			string twice = new CCDTranslator().getTransform(once.Substring(once.IndexOf("?>") + 2));
			Assert.Equal(1, twice.Split(new[] { "2.16.840.1.113883.3.88.11.32.1" }, StringSplitOptions.None).Length - 1);
			Assert.Throws<ApplicationException>(() => new CCDTranslator().getTransform("<ClinicalDocument>"));
		}

		[Fact]
		public void ValidatorWithoutItsSchemaFileNamesTheMissingSchema() {
			string before = Directory.GetCurrentDirectory();
			Directory.SetCurrentDirectory(Path.GetDirectoryName(Temp("empty", null)));
			try {
				object validator = Activator.CreateInstance(typeof(CCDTranslator).Assembly.GetType("cyviRix.Prm.AddIns.HITSPC32_Validator"), true);
				TargetInvocationException failed = Assert.Throws<TargetInvocationException>(() => Ui.Call(validator, "Validate", "<ClinicalDocument xmlns=\"urn:hl7-org:v3\"/>", 1));
				Assert.Contains("CCD.sch", Assert.IsType<ApplicationException>(failed.InnerException).Message);
			} finally {
				Directory.SetCurrentDirectory(before);
			}
		}

		[Fact]
		public void CanfieldMirrorStopsAtTheRefusedSdkKeyAndARetryIsRefusedToo() {
			string message = null;
			Ui.WhenShown<Form>(box => { message = Ui.MessageText(box); box.Close(); }, "");
			CanfieldMirror mirror = new CanfieldMirror { Patient = NewPatient("Doe", "Jane", new DateTime(1970, 1, 1), "1001") };
			Assert.False(Ui.Import(mirror, out IAddIn_AttachmentInfo[] infos, out _));
			Assert.StartsWith("Not able to start Canfield - Mirror  application.", message);

			CanfieldSdkHelper helper = new CanfieldSdkHelper("TestApp", "1.0.0");
			Assert.True(helper.CanfieldSdkAvailable);
			for (int i = 0; i < 2; i++) {
				CanfieldSdkHelper.SdkInitializeException refused = Assert.Throws<CanfieldSdkHelper.SdkInitializeException>(() => helper.OpenCanfieldSdk());
				Assert.IsType<System.Runtime.InteropServices.COMException>(refused.InnerException);
			}
		}

		/// <summary>Behind the refused Initialize: the helper holds an SDK application object, as after the key check.</summary>
		static T BehindKey<T>(T helper) where T : CanfieldSdkHelper {
			Ui.Field(typeof(CanfieldSdkHelper), "sdkApp").SetValue(helper, new CanfieldSDKApp());
			return helper;
		}

		DataRow FindOrCreate(Patient patient) {
			CanfieldMirror mirror = BehindKey(new CanfieldMirror { Patient = patient });
			Ui.Field(typeof(CanfieldMirror), "sdkHelper").SetValue(mirror, BehindKey(new CanfieldSdkHelper("TestApp", "1.0.0")));
			Ui.Call(mirror, "InitDb");
			mirror.AssignCanFieldPatient(patient);
			Ui.Call(mirror, "FindORCreateCanFieldPatient");
			return (DataRow)Ui.Field(typeof(CanfieldMirror), "dataRowPatient").GetValue(mirror);
		}

		[Fact]
		public void BehindTheKeyThePatientRowIsLinkedToANewCanfieldPatientOnceAndFoundAfterwards() {
			if (new HL7PartnerFactory(context).FindFirst("ExternalId = {0}", "Canfield") == null) context.Add(new HL7Partner { ExternalId = "Canfield" });
			Patient patient = NewPatient("Doe", "Jane", new DateTime(1970, 5, 6), "1001");
			patient.Person.Phone1 = context.Add(new Phone { PhoneNumber = "555-0100" });
			patient.Person.PrimaryRace = context.Add(new ListRace { Name = "White" });

			DataRow row = FindOrCreate(patient);
			Assert.Equal(new DateTime(1970, 5, 6), row["DOB"]);
			Assert.Equal(new object[] { "Doe", "Jane", "MRN-1001", "White", "1 Main St", "Springfield", "62701", "555-0100", "Female" },
				new[] { "LastName", "FirstName", "MRN", "Race", "Address1", "City", "PostalCode", "Phone", "Gender" }.Select(c => row[c]));
			string canfieldId = (string)row["CanfieldId"];
			HL7IdMap map = Assert.Single(new HL7IdMapFactory(context).Find("InternalUid = {0}", patient.PersonUid));
			Assert.Equal(canfieldId, map.ExternalId);
			Assert.Equal("MirrorData", map.MapType);
			CanfieldSDKPatient created = BehindKey(new CanfieldSdkHelper("TestApp", "1.0.0")).FindCanFieldPatient(canfieldId);
			Assert.Equal(new[] { "Doe", "Jane", "MRN-1001", "Springfield" }, new[] { created.LastName, created.FirstName, created.AltID, created.City });
			Assert.Equal(new DateTime(1970, 5, 6), created.DOB);

			DataRow again = FindOrCreate(patient);
			Assert.Equal(canfieldId, again["CanfieldId"]);
			Assert.Single(new HL7IdMapFactory(context).Find("InternalUid = {0}", patient.PersonUid));

			Patient refused = NewPatient("Roe", "Rita", new DateTime(1981, 1, 2), "1002");
			string error = null;
			Ui.WhenShown<Form>(box => { error = Ui.MessageText(box); box.Close(); }, "Integration Error");
			Environment.SetEnvironmentVariable("CANFIELD_READONLY", "1");
			try {
				Assert.Equal(DBNull.Value, FindOrCreate(refused)["CanfieldId"]);
			} finally {
				Environment.SetEnvironmentVariable("CANFIELD_READONLY", null);
			}
			Assert.StartsWith("Unable to properly update the Canfield Database.", error);
			Assert.Empty(new HL7IdMapFactory(context).Find("InternalUid = {0}", refused.PersonUid));  // no link to an empty id
		}
	}
}

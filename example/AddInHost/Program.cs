// The host's part: builds the patient, visit and ListAddIn from its options, creates the add-in by
// class name as the client does, calls Init with its own window, sets Patient/Visit, calls the entry
// and prints the result.
//
//   AddInHost <AddInClass> <call> [arguments] [options]   (a class name without dots is taken from cyviRix.Prm.AddIns)
//   calls:   import | display FILE | show | vitals | card SWIPE [SWIPE...] | configure FILE | find TABLE [TEXT]
//            | formedit | signature TYPE TITLE | translate FILE | filter | superbill CODE... | assessment
//            | slider | sosp | message [FILE...]
//   options: --last L --first F --middle M --dob YYYY-MM-DD --sex M|F --external-id ID --mrn MRN --phone P
//            --address "LINE1;CITY;STATE;ZIP" --visit --data TEXT --out DIR --practice NAME=VALUE
//            --graphic-note NAME=CONTENTTYPE --consent-form NAME=TEXT --attachment-type NAME
//            --image-format NAME=TAG --clipboard-image FILE --clipboard-text TEXT --clipboard-file FILE
//            --user-id ID --provider-id ID --service-site-id ID --product-parameter NAME=VALUE
//            --hl7-partner NAME --zip FILE --zip-password PW --generate-only yes --hide-permanent yes
//            --fhir-field NAME=CONTEXTTYPE --find-row TABLE=NAME
//            --appointment TYPE=YYYY-MM-DD --account NAME --employer NAME   (the README says what each does)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using Neo.Core;

namespace AddInHost {
	static class Program {
		static readonly Dictionary<string, List<string>> options = new Dictionary<string, List<string>>();
		static readonly List<string> arguments = new List<string>();
		static int exitCode;

		[STAThread]
		static int Main(string[] args) {
			for (int i = 0; i < args.Length; i++) {
				if (args[i] == "--visit") Option("visit", "yes");
				else if (args[i].StartsWith("--") && i + 1 < args.Length) Option(args[i].Substring(2), args[++i]);
				else arguments.Add(args[i]);
			}
			if (arguments.Count < 2) {
				Console.Error.WriteLine("usage: AddInHost <AddInClass> <import|display FILE|show|vitals|card SWIPE...|configure FILE|formedit> [options]");
				return 2;
			}
			Application.EnableVisualStyles();
			Form main = new Form { Text = "AddInHost", Width = 400, Height = 120, StartPosition = FormStartPosition.CenterScreen };
			main.Shown += (s, e) => { try { Run(main); } catch (Exception ex) { Console.WriteLine("error: " + ex); exitCode = 1; } main.Close(); };
			Application.Run(main);
			return exitCode;
		}

		static void Option(string name, string value) {
			if (!options.TryGetValue(name, out List<string> values)) options[name] = values = new List<string>();
			values.Add(value);
		}

		static string Get(string name, string fallback = null) => options.TryGetValue(name, out List<string> v) ? v.Last() : fallback;

		static void Run(Form main) {
			ObjectContext context = new ObjectContext();
			Patient patient = CreatePatient(context);
			Visit visit = Get("visit") != null ? context.Add(new Visit { Patient = patient }) : null;
			foreach (string note in All("graphic-note")) context.Add(new ListGraphicNote { Name = Key(note), AttachmentContentType = Value(note) });
			foreach (string form in All("consent-form")) context.Add(new ListConsentForm { Name = Key(form), Text = Value(form) });
			foreach (string kind in All("attachment-type")) context.Add(new ListAttachmentType { Name = kind, RowUid = NameUid(kind) });
			foreach (string format in All("image-format")) context.Add(new ListMisc { ListType = "ImageFormat", Name = Key(format), Tag = Value(format), RowUid = NameUid(format) });
			foreach (string row in All("find-row")) { EntityObject o = (EntityObject)Activator.CreateInstance(cyviRix.Prm.Client.UI.BaseControls.FindTables.EntityType(Key(row))); o.GetType().GetProperty("Name").SetValue(o, Value(row), null); context.Add(o); }
			foreach (string field in All("fhir-field")) context.Add(new ListFhirLaunchParameterField { Name = Key(field), ContextType = Value(field), FhirLaunchParameterFieldUid = NameUid(field) });
			foreach (string setting in All("practice")) PrmApplication.ApplicationContext.CurrentUser.SetPracticeSetting(Key(setting), Value(setting));
			ClipboardUserAndProviderRows(context, patient);
			DocumentRows(context, patient);
			ListAddIn addIn = context.Add(new ListAddIn { Name = arguments[0], Data = Get("data", ""), AttachmentTypeUid = Guid.NewGuid() });

			string className = arguments[0].Contains(".") ? arguments[0] : "cyviRix.Prm.AddIns." + arguments[0];
			if (arguments[1] == "message") className = typeof(cyviRix.Prm.ApproveAttachmentMessage.MessageImplementationFactory).FullName;
			Type type = Assembly.Load("cyviRix.Prm.AddIns").GetType(className, true);
			if (arguments[1] == "message") { MessageAA(context, patient, visit, main); return; }
			object instance = Activator.CreateInstance(type);
			if (instance is IAddIn plugIn) plugIn.Init(addIn, main);
			if (instance is IAddInPatient p) p.Patient = patient;
			if (instance is IAddInVisit v && visit != null) v.Visit = visit;
			if (instance is IZipAddIn zip) { zip.ZipFileName = Get("zip"); zip.ZipPassword = Get("zip-password"); }
			if (instance is IAddInChartDocument chart) chart.GenerateOnly = Get("generate-only") != null;

			switch (arguments[1]) {
				case "import": Import((IAddInAttachment)instance); break;
				case "display": Display((IAddInAttachment)instance, arguments[2]); break;
				case "show": ((IAddInForm)instance).Show(Guid.Empty); Console.WriteLine("shown"); break;
				case "vitals": Vitals((IAddInVitals)instance); break;
				case "card": Card((IAddInCardReader)instance); break;
				case "configure": Configure((IAddInConfiguration)instance, main); break;
				case "signature": Signature((IAddInSignatureCapture)instance); break;
				case "translate": Translate(instance, arguments[2]); break;
				case "find": Find(arguments[2], arguments.Count > 3 ? arguments[3] : ""); break;
				case "formedit": EditControl((Control)instance, main); break;
				case "filter": Console.WriteLine("AppointmentTypeIDs " + string.Join(",", ((IAddInAppointmentTypeFilter)instance).AppointmentTypeIDs)); break;
				case "superbill": Superbill((IAddInSuperbillChargeProcessor)instance, context); break;
				case "assessment": Assessment((IAssessmentForm)instance, context, visit ?? context.Add(new Visit { Patient = patient }), main); break;
				case "slider": Slider((IAddInSlider)instance, context, patient, visit); break;
				case "sosp": Console.WriteLine("ServicesPerformed " + string.Join(",", ((IAddInSOSP)instance).ServicesPerformed) + Environment.NewLine + "ServicesOrdered " + string.Join(",", ((IAddInSOSP)instance).ServicesOrdered)); break;
				default: throw new ArgumentException("unknown call " + arguments[1]);
			}
			(instance as IDisposable)?.Dispose();
		}

		// What the user copied (--clipboard-image FILE, --clipboard-text TEXT, --clipboard-file FILE...),
		// the signed-in user's and provider's rows (--user-id, --provider-id, --service-site-id), product
		// parameters (--product-parameter NAME=VALUE) and the patient's --phone and --middle name.
		static void ClipboardUserAndProviderRows(ObjectContext context, Patient patient) {
			if (Get("clipboard-image") != null) {
				DataObject copied = new DataObject();
				copied.SetImage(System.Drawing.Image.FromFile(Get("clipboard-image")));
				copied.SetData("PNG", new MemoryStream(File.ReadAllBytes(Get("clipboard-image"))));
				Clipboard.SetDataObject(copied, true);
			}
			if (Get("clipboard-text") != null) Clipboard.SetText(Get("clipboard-text"));
			if (Get("clipboard-file") != null) { var files = new System.Collections.Specialized.StringCollection(); files.AddRange(All("clipboard-file").Select(Path.GetFullPath).ToArray()); Clipboard.SetFileDropList(files); }
			var user = PrmApplication.ApplicationContext.CurrentUser;
			context.Add(new ViewFindUser { RowUid = user.UserUid, FullName = user.Name, Login = user.Login, ExternalID = Get("user-id", user.Login) });
			if (Get("provider-id") != null) {
				ListServiceSite site = context.Add(new ListServiceSite { Name = "Main office", ExternalID = Get("service-site-id", "") });
				Provider provider = context.Add(new Provider { ExternalID = Get("provider-id"), NPI = "1234567893", DefaultServiceSite = site, Person = context.Add(new Person { FirstName = "Ann", LastName = "Smith" }) });
				PrmApplication.RuntimeContext.CurrentProviderGuid = provider.RowUid;
			}
			foreach (string parameter in All("product-parameter")) context.Add(new ListProductParameter { ParameterName = Key(parameter), StringValue = Value(parameter) });
			if (Get("phone") != null) patient.Person.Phone1 = context.Add(new Phone { PhoneType = "home", PhoneNumber = Get("phone") });
			patient.Person.MiddleName = Get("middle");
		}

		// The CDA section sets of the continuity-of-care documents, the HL7 partner rows
		// (--hl7-partner NAME) and the patient's address (--address "LINE1;CITY;STATE;ZIP").
		static void DocumentRows(ObjectContext context, Patient patient) {
			context.Add(new ListCDASection { RowUid = SystemGuid.CdaSectionC32, Name = "HITSP C32", TemplateIds = "2.16.840.1.113883.10.20.1;2.16.840.1.113883.3.88.11.32.1" });
			context.Add(new ListCDASection { RowUid = SystemGuid.CdaSectionCcda, Name = "C-CDA", TemplateIds = "2.16.840.1.113883.10.20.22.1.1;2.16.840.1.113883.10.20.22.1.2" });
			foreach (string partner in All("hl7-partner")) context.Add(new HL7Partner { ExternalId = partner, Name = partner });
			if (Get("address") != null) {
				string[] parts = Get("address").Split(';');
				patient.Person.Address1 = context.Add(new Address { Address1 = parts[0], City = parts.ElementAtOrDefault(1), State = parts.ElementAtOrDefault(2), Zip = parts.ElementAtOrDefault(3) });
			}
		}

		// translate FILE: hands the file's text to the class's getTransform (CCDTranslator) and prints the result.
		static void Translate(object translator, string file) {
			Console.WriteLine(translator.GetType().GetMethod("getTransform").Invoke(translator, new object[] { File.ReadAllText(file) }));
		}

		// signature TYPE TITLE [--hide-permanent yes]: opens the pad, then prints the answer and saves the signature.
		static void Signature(IAddInSignatureCapture pad) {
			if (Get("hide-permanent") != null) pad.HidePermanentSignature();
			bool opened = pad.InitializePad(arguments.Count > 2 ? arguments[2] : "Patient", arguments.Count > 3 ? arguments[3] : "Signature");
			Console.WriteLine("InitializePad returned " + opened.ToString().ToLowerInvariant());
			if (!opened) return;
			Console.WriteLine("SignatureAccepted " + pad.SignatureAccepted() + ", permanent " + pad.IsPermanentSignature.ToString().ToLowerInvariant());
			using (System.Drawing.Bitmap signature = pad.GetSignature()) {
				if (signature == null) { Console.WriteLine("no signature"); return; }
				Directory.CreateDirectory(Get("out", "out"));
				string file = Path.Combine(Get("out", "out"), "signature.png");
				signature.Save(file, System.Drawing.Imaging.ImageFormat.Png);
				Console.WriteLine("signature " + signature.Width + "x" + signature.Height + " saved to " + file);
			}
		}

		// find TABLE [TEXT]: the find table's control as the client's find dialog makes it, TEXT typed, the rows listed.
		static void Find(string table, string text) {
			var find = cyviRix.Prm.Client.UI.BaseControls.FindTables.CreateControl(null, new cyviRix.Prm.Client.Data.SelectedItemsCollection(), table,
				new cyviRix.Prm.Client.UI.BaseControls.ReadXmlFindAttributes { FindTableName = table });
			find.Access.FindByName(text);
			find.ShowResults();
			for (int row = 0; row < find.Spread.RowCount; row++) Console.WriteLine("found " + find.Spread.Cells[row, 0].Text);
		}

		static IEnumerable<string> All(string name) => options.TryGetValue(name, out List<string> v) ? v : Enumerable.Empty<string>();
		static string Key(string pair) => pair.Split(new[] { '=' }, 2)[0];
		static string Value(string pair) => pair.Contains("=") ? pair.Split(new[] { '=' }, 2)[1] : "";

		/// <summary>A list row's uid that stays the same from run to run, as a database row's would.</summary>
		static Guid NameUid(string name) => new Guid(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(name)));

		static Patient CreatePatient(ObjectContext context) {
			Person person = context.Add(new Person {
				LastName = Get("last", "Doe"), FirstName = Get("first", "Jane"),
				Birthdate = DateTime.Parse(Get("dob", "1970-01-01")),
				Gender = context.Add(new ListGender { ANSICode = Get("sex", "F"), Name = Get("sex", "F") == "M" ? "Male" : "Female" }),
			});
			return context.Add(new Patient { Person = person, ExternalID = Get("external-id", "1001"), MedicalRecordNumber = Get("mrn", "MRN1001") });
		}

		static void Import(IAddInAttachment addIn) {
			Guid attachmentTypeUid = Guid.Empty;
			bool result = addIn.Import(out IAddIn_AttachmentInfo[] infos, ref attachmentTypeUid, out bool includeInSummary, out Dictionary<string, object> structuredData);
			Console.WriteLine("Import returned " + result.ToString().ToLowerInvariant());
			if (!result) return;
			Console.WriteLine("attachment type " + attachmentTypeUid + ", include in summary " + includeInSummary);
			string folder = Get("out", "out");
			Directory.CreateDirectory(folder);
			foreach (IAddIn_AttachmentInfo info in infos ?? new IAddIn_AttachmentInfo[0]) Print(info, folder);
			foreach (KeyValuePair<string, object> pair in structuredData ?? new Dictionary<string, object>()) Console.WriteLine("structured " + pair.Key + " = " + pair.Value);
		}

		static void Print(IAddIn_AttachmentInfo info, string folder) {
			Console.WriteLine("attachment \"" + info.filename + "\" content type \"" + info.contentType + "\" size " + (info.buffer?.Length ?? 0)
				+ (info.thumbnailBuffer != null ? ", thumbnail " + info.thumbnailContentType + " " + info.thumbnailBuffer.Length : "")
				+ (info.graphicNoteUid != Guid.Empty ? ", graphic note " + info.graphicNoteUid : ""));
			if (info.buffer == null) return;
			string name = string.Join("_", (info.filename ?? "attachment").Split(Path.GetInvalidFileNameChars()));
			string extension = info.contentType == null ? "" : (info.contentType.StartsWith(".") ? "" : ".") + info.contentType;
			File.WriteAllBytes(Path.Combine(folder, name.EndsWith(extension, StringComparison.OrdinalIgnoreCase) ? name : name + extension), info.buffer);
		}

		static void Display(IAddInAttachment addIn, string file) {
			IAddIn_AttachmentInfo info = new IAddIn_AttachmentInfo { filename = Path.GetFileNameWithoutExtension(file), contentType = Path.GetExtension(file), buffer = File.ReadAllBytes(file) };
			addIn.Display(ref info, false, out bool modified);
			Console.WriteLine("Display modified " + modified.ToString().ToLowerInvariant());
			Directory.CreateDirectory(Get("out", "out"));
			if (modified) Print(info, Get("out", "out"));
		}

		static void Vitals(IAddInVitals addIn) {
			bool result = addIn.Import(out VitalInfo vitals);
			Console.WriteLine("Import returned " + result.ToString().ToLowerInvariant());
			if (vitals == null) return;
			foreach (PropertyInfo property in vitals.GetType().GetProperties().OrderBy(p => p.Name)) Console.WriteLine(property.Name + " = " + property.GetValue(vitals, null));
		}

		static void Card(IAddInCardReader reader) {
			foreach (string swipe in arguments.Skip(2)) {
				bool done = false;
				foreach (char ch in swipe) done = reader.readCard(ch.ToString(), null);
				Console.WriteLine("swipe complete " + done.ToString().ToLowerInvariant());
				foreach (string field in new[] { "LastName", "FirstName", "AccountNo", "ExpirationYear", "ExpirationMonth", "ExpirationDate", "Track1", "Track2" })
					Console.WriteLine(field + " = " + typeof(IAddInCardReader).GetProperty(field).GetValue(reader, null));
				reader.reset();
			}
		}

		/// <summary>An edit control in the client's FormEdit; afterwards the vital signs it carries.</summary>
		static void EditControl(Control control, Form main) {
			using (cyviRix.Prm.Client.UI.BaseControls.FormEdit form = new cyviRix.Prm.Client.UI.BaseControls.FormEdit(control.GetType().Name, Guid.Empty, control)) {
				Console.WriteLine("ShowDialog returned " + form.ShowDialog(main));
				PropertyInfo vital = control.GetType().GetProperties().FirstOrDefault(p => p.PropertyType == typeof(VitalInfo));
				VitalInfo vitals = (VitalInfo)vital?.GetValue(control, null);
				if (vitals == null) return;
				foreach (PropertyInfo property in vitals.GetType().GetProperties().OrderBy(p => p.Name)) Console.WriteLine(property.Name + " = " + property.GetValue(vitals, null));
			}
		}

		static void Configure(IAddInConfiguration addIn, Form main) {
			string file = arguments.Count > 2 ? arguments[2] : null;
			addIn.ConfigurationData = file != null && File.Exists(file) ? File.ReadAllText(file) : null;
			DialogResult result = addIn.ShowDialog(main);
			Console.WriteLine("ShowDialog returned " + result);
			if (result != DialogResult.OK) return;
			Console.WriteLine(addIn.ConfigurationData);
			if (file != null) File.WriteAllText(file, addIn.ConfigurationData ?? "");
		}

		// The superbill of a visit with one line per code argument (procedures 99201-99215 are in the host's list).
		static void Superbill(IAddInSuperbillChargeProcessor processor, ObjectContext context) {
			for (int code = 99201; code <= 99215; code++) context.Add(new ListProcedure { Code = code.ToString(), Name = "Office visit " + code });
			Superbill superbill = context.Add(new Superbill());
			foreach (string code in arguments.Skip(2))
				context.Add(new SuperbillProcedure { SuperbillUid = superbill.SuperbillUid, Procedure = new ListProcedureFactory(context).FindFirst("Code={0}", code), ProcedureServiceDateStart = DateTime.Today, ProcedureServiceDateEnd = DateTime.Today, Units = 1 });
			processor.Superbill = superbill;
			Console.WriteLine("ProcessCharges returned " + processor.ProcessCharges().ToString().ToLowerInvariant());
			foreach (SuperbillProcedure line in superbill.SuperbillProcedureSuperbill)
				Console.WriteLine("line " + (line.Procedure?.Code ?? "(none)") + " units " + line.Units + " order " + line.DisplayOrder + " service " + line.ProcedureServiceDateStart.ToShortDateString());
		}

		// The visit note's assessment form in a window with OK (SaveData; false keeps it open) and Cancel; --data is the saved form data.
		static void Assessment(IAssessmentForm form, ObjectContext context, Visit visit, Form main) {
			visit.Patient.Person.Gender.RowUid = Get("sex", "F") == "M" ? SystemGuid.ListGenderMale : SystemGuid.ListGenderFemale;
			VisitAssessmentForm vaf = context.Add(new VisitAssessmentForm { Data = Get("data") });
			form.InitParams(context.Add(new VisitNote { Visit = visit }), context, null);
			form.LoadData(vaf);
			using (Form window = new Form { Text = "Assessment", ClientSize = new System.Drawing.Size(420, 260) }) {
				Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom }, cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
				((Control)form).Dock = DockStyle.Fill;
				window.Controls.Add((Control)form);
				window.Controls.Add(ok);
				window.Controls.Add(cancel);
				window.AcceptButton = ok;
				window.CancelButton = cancel;
				ok.Click += (s, e) => { if (form.SaveData(false, vaf)) window.DialogResult = DialogResult.OK; };
				DialogResult result = window.ShowDialog(main);
				Console.WriteLine("assessment " + result + Environment.NewLine + "Data " + vaf.Data + Environment.NewLine + "Text " + vaf.Text);
			}
		}

		// --appointment TYPE=YYYY-MM-DD, --account NAME and --employer NAME give the patient an appointment, its account and an employer.
		static void Slider(IAddInSlider slider, ObjectContext context, Patient patient, Visit visit) {
			foreach (string employer in All("employer")) patient.Person.PersonEmployerPerson.Add(context.Add(new PersonEmployer { Employer = new Employer { Corporation = new Corporation { Name = employer } } }));
			Appointment appointment = Get("appointment") == null ? null : context.Add(new Appointment {
				Patient = patient, AppointmentType = context.Add(new AppointmentType { Name = Key(Get("appointment")) }), StartDateTime = DateTime.Parse(Value(Get("appointment"))),
				Account = Get("account") == null ? null : context.Add(new Account { Name = Get("account") }) });
			if (visit != null) { visit.Appointment = appointment; visit.Account = appointment?.Account; slider.Visit = visit; }
			else if (appointment != null) slider.Appointment = appointment;
			Console.WriteLine(slider.Html);
		}

		// An Approve Attachment message for the patient with one attachment per argument (a file), opened in the message window.
		static void MessageAA(ObjectContext context, Patient patient, Visit visit, Form main) {
			ListMessageType type = context.Add(new ListMessageType { Name = "Approve Attachment", MessageTypeUid = cyviRix.Prm.BusinessObject.MessageAA.MessageType, ImplementationFactoryClass = typeof(cyviRix.Prm.ApproveAttachmentMessage.MessageImplementationFactory).AssemblyQualifiedName });
			RelAttachmentGroup group = context.Add(new RelAttachmentGroup { PersonUid = patient.PersonUid, Visit = visit, AttachmentGroup = context.Add(new AttachmentGroup()) });
			foreach (string file in arguments.Skip(2)) group.AttachmentGroup.AttachmentAttachmentGroup.Add(context.Add(new AttachmentAttachmentGroup { Attachment = context.Add(new Attachment { FileName = Path.GetFileName(file), Data = File.ReadAllBytes(file) }) }));
			cyviRix.Prm.ApproveAttachmentMessage.Message message = context.Add(new cyviRix.Prm.ApproveAttachmentMessage.Message { MessageType = type, PersonUid = patient.PersonUid, Header = "Approve attachments for " + patient.Person.FullName });
			cyviRix.Prm.BusinessObject.MessageAA aa = (cyviRix.Prm.BusinessObject.MessageAA)type.ImplementationFactory.CreateObject(context, message.MessageUid);
			aa.RelAttachmentGroup = group;
			aa.Notes = Get("data", "Please review.");
			using (cyviRix.Prm.Client.UI.Messaging.FormMessage form = new cyviRix.Prm.Client.UI.Messaging.FormMessage(context, message))
				Console.WriteLine("FormMessage returned " + form.ShowDialog(main));
			Console.WriteLine("approved " + aa.Approved + ", rejected " + aa.Rejected + ", reason \"" + aa.Notes + "\", detail \"" + type.ImplementationFactory.GetMessageDetail(message) + "\"");
			foreach (Attachment attachment in context.All<Attachment>()) Console.WriteLine("attachment \"" + attachment.FileName + "\" rejected " + attachment.Rejected + (group.AttachmentGroup.AttachmentAttachmentGroup.Any(l => l.Attachment == attachment) ? "" : " (moved out of the group)"));
			foreach (MessageNote note in message.Notes) Console.WriteLine("note \"" + note.Note + "\"");
		}
	}
}

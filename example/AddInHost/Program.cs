// The host's part: builds the patient, visit and ListAddIn from its options, creates the add-in by
// class name as the client does, calls Init with its own window, sets Patient/Visit, calls the entry
// and prints the result.
//
//   AddInHost <AddInClass> <call> [arguments] [options]
//   calls:   import | display FILE | show | vitals | card SWIPE [SWIPE...] | configure FILE | find TABLE [TEXT]
//            | formedit
//   options: --last L --first F --dob YYYY-MM-DD --sex M|F --external-id ID --mrn MRN --visit
//            --data TEXT --out DIR --practice NAME=VALUE --graphic-note NAME=CONTENTTYPE
//            --consent-form NAME=TEXT --attachment-type NAME --image-format NAME=TAG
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
			Form main = new Form { Text = "AddInHost", Width = 400, Height = 120 };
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
			foreach (string setting in All("practice")) PrmApplication.ApplicationContext.CurrentUser.SetPracticeSetting(Key(setting), Value(setting));
			Issue3Rows(context, patient);
			ListAddIn addIn = context.Add(new ListAddIn { Name = arguments[0], Data = Get("data", ""), AttachmentTypeUid = Guid.NewGuid() });

			string className = arguments[0].Contains(".") ? arguments[0] : "cyviRix.Prm.AddIns." + arguments[0];
			Type type = Assembly.Load("cyviRix.Prm.AddIns").GetType(className, true);
			object instance = Activator.CreateInstance(type);
			if (instance is IAddIn plugIn) plugIn.Init(addIn, main);
			if (instance is IAddInPatient p) p.Patient = patient;
			if (instance is IAddInVisit v && visit != null) v.Visit = visit;

			switch (arguments[1]) {
				case "import": Import((IAddInAttachment)instance); break;
				case "display": Display((IAddInAttachment)instance, arguments[2]); break;
				case "show": ((IAddInForm)instance).Show(Guid.Empty); Console.WriteLine("shown"); break;
				case "vitals": Vitals((IAddInVitals)instance); break;
				case "card": Card((IAddInCardReader)instance); break;
				case "configure": Configure((IAddInConfiguration)instance, main); break;
				case "signature": Signature((IAddInSignatureCapture)instance); break;
				case "find": Find(arguments[2], arguments.Count > 3 ? arguments[3] : ""); break;
				case "formedit": EditControl((Control)instance, main); break;
				default: throw new ArgumentException("unknown call " + arguments[1]);
			}
			(instance as IDisposable)?.Dispose();
		}

		// Issue 3: what the user copied (--clipboard-image FILE, --clipboard-text TEXT, --clipboard-file FILE...),
		// the signed-in user's and provider's rows (--user-id, --provider-id, --service-site-id), product
		// parameters (--product-parameter NAME=VALUE) and the patient's --phone and --middle name.
		static void Issue3Rows(ObjectContext context, Patient patient) {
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

		// Issue 3: signature TYPE TITLE [--hide-permanent yes]: opens the pad, then prints the answer and saves the signature.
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

		// Issue 5: find TABLE [TEXT]: the find table's control as the client's find dialog makes it, TEXT typed, the rows listed.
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
	}
}

// Stand-in for the EHR client's clinical-document services the continuity-of-care add-ins use: the
// CDA section sets (ListCDASection, SystemGuid.CdaSection*), the server's CCD generation
// (GeneratePatientAttachments.GenerateCcd, a minimal clinical document written from the patient,
// visit and section set it is given), the document-type detection
// (Cat1Config.ClinicalDocumentType.DetermineDocumentTypeFromXml, from the document's root and template
// ids) and the password zip (EncryptHashLib.MakeZip, through the NuGet package DotNetZip).
using System;
using System.Linq;
using System.Text;
using System.Xml;
using cyviRix.Prm.BusinessObject;
using FrameworkBO.Util.ChartDocParsing;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject {
	/// <summary>A set of CDA sections a generated document is built from; TemplateIds are the document's template ids, separated by ';'.</summary>
	public partial class ListCDASection : EntityObject {
		public string Name { get; set; }
		public string TemplateIds { get; set; }
	}

	public static partial class SystemGuid {
		public static readonly Guid CdaSectionC32 = new Guid("6a1f3c52-0000-4000-8000-000000000401");
		public static readonly Guid CdaSectionCcda = new Guid("6a1f3c52-0000-4000-8000-000000000402");
	}
}

namespace FrameworkBO.Util.ChartDocParsing {
	public enum XMLChartDocumentType { UnspecifiedNotSupported, CCD, C32, CDA, QRDA, COC }
}

namespace FrameworkBO.Util.Cat1Config {
	public partial class Cat1Config {
		public static partial class ClinicalDocumentType {
			const string C32 = "2.16.840.1.113883.3.88.11.32.1";
			static readonly string[] Ccd = { "2.16.840.1.113883.10.20.1", "2.16.840.1.113883.10.20.22.1.2" };
			static readonly string[] Qrda = { "2.16.840.1.113883.10.20.24.1.1", "2.16.840.1.113883.10.20.24.1.2", "2.16.840.1.113883.10.20.27.1.1" };

			/// <summary>C32, QRDA or CCD from the document's template ids, CDA for another clinical document, COC for a CCR.</summary>
			public static XMLChartDocumentType DetermineDocumentTypeFromXml(string xml) {
				XmlDocument doc = new XmlDocument { XmlResolver = null };
				try { doc.LoadXml(xml); } catch (XmlException) { return XMLChartDocumentType.UnspecifiedNotSupported; }
				XmlElement root = doc.DocumentElement;
				if (root.LocalName == "ContinuityOfCareRecord" && root.NamespaceURI == "urn:astm-org:CCR") return XMLChartDocumentType.COC;
				if (root.LocalName != "ClinicalDocument" || root.NamespaceURI != "urn:hl7-org:v3") return XMLChartDocumentType.UnspecifiedNotSupported;
				string[] templates = root.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "templateId").Select(e => e.GetAttribute("root")).ToArray();
				if (templates.Contains(C32)) return XMLChartDocumentType.C32;
				if (templates.Intersect(Qrda).Any()) return XMLChartDocumentType.QRDA;
				if (templates.Intersect(Ccd).Any()) return XMLChartDocumentType.CCD;
				return XMLChartDocumentType.CDA;
			}
		}
	}

	/// <summary>A document the server generated, or the errors that kept it from being generated (HTML).</summary>
	public partial class Cat1GeneratedDocument {
		public string Errors { get; set; }
		public string Document { get; set; }
	}

	public static partial class GeneratePatientAttachments {
		const string Hl7 = "urn:hl7-org:v3";

		/// <summary>
		/// A Continuity of Care Document for the person (and visit), with the section set's template ids
		/// (a plain CCD without one) and a purpose section. A missing person, name, birth date or sex is
		/// reported in Errors instead. The provider, organization and the two options are not used by the stand-in.
		/// </summary>
		public static Cat1GeneratedDocument GenerateCcd(object server, ObjectContext context, string purpose, ListCDASection section, Guid personUid, Guid visitUid,
			Guid providerUid, Guid organizationUid, NeoDate fromDate, NeoDate toDate, bool option1, bool option2) {
			Patient patient = context.All<Patient>().FirstOrDefault(p => p.PersonUid == personUid && personUid != Guid.Empty);
			Person person = patient?.Person;
			StringBuilder errors = new StringBuilder();
			if (person == null) errors.Append("<p>No patient was found for the document.</p>");
			else {
				if (string.IsNullOrEmpty(person.LastName) || string.IsNullOrEmpty(person.FirstName)) errors.Append("<p>The patient's first and last name are required.</p>");
				if (!person.Birthdate.HasValue) errors.Append("<p>The patient's date of birth is required.</p>");
				if (person.Gender == null) errors.Append("<p>The patient's sex is required.</p>");
			}
			if (errors.Length > 0) return new Cat1GeneratedDocument { Errors = errors.ToString(), Document = "" };

			Visit visit = visitUid == Guid.Empty ? null : context.GetObjectFromTable<Visit>(visitUid, ObjectContext.LoadRules.Optimistic);
			DateTime now = DateTime.Now;
			StringBuilder text = new StringBuilder();
			using (XmlWriter w = XmlWriter.Create(text, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true })) {
				w.WriteStartElement("ClinicalDocument", Hl7);
				Element(w, "realmCode", "code", "US");
				Element(w, "typeId", "root", "2.16.840.1.113883.1.3", "extension", "POCD_HD000040");
				foreach (string id in (section?.TemplateIds ?? "2.16.840.1.113883.10.20.1").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
					Element(w, "templateId", "root", id.Trim());
				Element(w, "id", "root", Guid.NewGuid().ToString());
				Element(w, "code", "code", "34133-9", "codeSystem", "2.16.840.1.113883.6.1", "displayName", "Summarization of episode note");
				w.WriteElementString("title", Hl7, "Continuity of Care Document" + (section?.Name != null ? " (" + section.Name + ")" : ""));
				Element(w, "effectiveTime", "value", now.ToString("yyyyMMddHHmmss"));
				Element(w, "confidentialityCode", "code", "N", "codeSystem", "2.16.840.1.113883.5.25");
				Element(w, "languageCode", "code", "en-US");

				w.WriteStartElement("recordTarget", Hl7);
				w.WriteStartElement("patientRole", Hl7);
				Element(w, "id", "root", "2.16.840.1.113883.19.5", "extension", patient.ExternalID ?? "");
				if (person.Address1 != null) {
					w.WriteStartElement("addr", Hl7);
					w.WriteAttributeString("use", "HP");
					foreach (string line in new[] { person.Address1.Address1, person.Address1.Address2 }.Where(l => !string.IsNullOrEmpty(l))) w.WriteElementString("streetAddressLine", Hl7, line);
					w.WriteElementString("city", Hl7, person.Address1.City ?? "");
					w.WriteElementString("state", Hl7, person.Address1.State ?? "");
					w.WriteElementString("postalCode", Hl7, person.Address1.Zip ?? "");
					w.WriteEndElement();
				}
				if (person.Phone1 != null) Element(w, "telecom", "use", "HP", "value", "tel:" + person.Phone1.PhoneNumber);
				w.WriteStartElement("patient", Hl7);
				w.WriteStartElement("name", Hl7);
				w.WriteElementString("given", Hl7, person.FirstName);
				if (!string.IsNullOrEmpty(person.MiddleName)) w.WriteElementString("given", Hl7, person.MiddleName);
				w.WriteElementString("family", Hl7, person.LastName);
				w.WriteEndElement();
				Element(w, "administrativeGenderCode", "code", person.Gender.ANSICode ?? "", "codeSystem", "2.16.840.1.113883.5.1", "displayName", person.Gender.Name ?? "");
				Element(w, "birthTime", "value", person.Birthdate.ToString("yyyyMMdd"));
				w.WriteEndElement();
				w.WriteEndElement();
				w.WriteEndElement();

				w.WriteStartElement("author", Hl7);
				Element(w, "time", "value", now.ToString("yyyyMMddHHmmss"));
				w.WriteStartElement("assignedAuthor", Hl7);
				Element(w, "id", "root", cyviRix.Prm.BusinessObject.PrmApplication.ApplicationContext.CurrentUser.UserUid.ToString());
				w.WriteStartElement("assignedPerson", Hl7);
				w.WriteStartElement("name", Hl7);
				w.WriteString(cyviRix.Prm.BusinessObject.PrmApplication.ApplicationContext.CurrentUser.Name);
				w.WriteEndElement();
				w.WriteEndElement();
				w.WriteEndElement();
				w.WriteEndElement();

				w.WriteStartElement("custodian", Hl7);
				w.WriteStartElement("assignedCustodian", Hl7);
				w.WriteStartElement("representedCustodianOrganization", Hl7);
				Element(w, "id", "root", "2.16.840.1.113883.19.5");
				w.WriteElementString("name", Hl7, "cyviRix PRM");
				w.WriteEndElement();
				w.WriteEndElement();
				w.WriteEndElement();

				w.WriteStartElement("documentationOf", Hl7);
				w.WriteStartElement("serviceEvent", Hl7);
				w.WriteAttributeString("classCode", "PCPR");
				w.WriteStartElement("effectiveTime", Hl7);
				Element(w, "low", "value", (fromDate.HasValue ? fromDate.Value : person.Birthdate.Value).ToString("yyyyMMdd"));
				Element(w, "high", "value", (toDate.HasValue ? toDate.Value : now).ToString("yyyyMMdd"));
				w.WriteEndElement();
				w.WriteEndElement();
				w.WriteEndElement();

				if (visit != null) {
					w.WriteStartElement("componentOf", Hl7);
					w.WriteStartElement("encompassingEncounter", Hl7);
					Element(w, "id", "root", visit.VisitUid.ToString());
					Element(w, "effectiveTime", "value", visit.VisitDate.ToString("yyyyMMdd"));
					w.WriteEndElement();
					w.WriteEndElement();
				}

				w.WriteStartElement("component", Hl7);
				w.WriteStartElement("structuredBody", Hl7);
				if (!string.IsNullOrEmpty(purpose)) {
					w.WriteStartElement("component", Hl7);
					w.WriteStartElement("section", Hl7);
					Element(w, "templateId", "root", "2.16.840.1.113883.10.20.1.13");
					Element(w, "code", "code", "48764-5", "codeSystem", "2.16.840.1.113883.6.1");
					w.WriteElementString("title", Hl7, "Summary Purpose");
					w.WriteElementString("text", Hl7, purpose);
					w.WriteEndElement();
					w.WriteEndElement();
				}
				w.WriteEndElement();
				w.WriteEndElement();
				w.WriteEndElement();
			}
			return new Cat1GeneratedDocument { Errors = "", Document = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n" + text };
		}

		static void Element(XmlWriter w, string name, params string[] attributes) {
			w.WriteStartElement(name, Hl7);
			for (int i = 0; i + 1 < attributes.Length; i += 2) w.WriteAttributeString(attributes[i], attributes[i + 1]);
			w.WriteEndElement();
		}
	}
}

namespace cyviRix.Framework.Util {
	public static partial class EncryptHashLib {
		/// <summary>Writes <paramref name="zipPath"/> holding one entry with the text, encrypted with the password (ZipCrypto).</summary>
		public static void MakeZip(string entryName, string content, string password, string zipPath) {
			using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile()) {
				zip.Password = password;
				zip.Encryption = Ionic.Zip.EncryptionAlgorithm.PkzipWeak;
				zip.AddEntry(entryName, content, new UTF8Encoding(false));
				zip.Save(zipPath);
			}
		}
	}
}

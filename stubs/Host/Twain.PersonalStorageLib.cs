// Stand-in for the EHR client's per-user storage (PersonalStorageLib) and its settings document
// (cyviRix.Framework.Xml.XmlDoc): one XML file per name in the folder PRM_PERSONAL_STORAGE names
// (default: the user's application-data folder, cyviRix/PersonalStorage), settings kept as
// <settings><Section><Key>value</Key></Section></settings>.
using System;
using System.IO;
using System.Xml;
using cyviRix.Framework.Xml;

namespace cyviRix.Framework.Xml {
	public partial class XmlDoc {
		public XmlDoc(XmlDocument document) {
			Document = document;
			if (document.DocumentElement == null) document.AppendChild(document.CreateElement("settings"));
		}

		public XmlDocument Document { get; }

		/// <summary>The value stored under section/key, or null when there is none.</summary>
		public string GetSetting(string section, string key) {
			XmlNode node = Document.DocumentElement.SelectSingleNode(XmlConvert.EncodeLocalName(section) + "/" + XmlConvert.EncodeLocalName(key));
			return node?.InnerText;
		}

		public void SetSetting(string section, string key, string value) {
			XmlElement sectionElement = Child(Document.DocumentElement, section);
			Child(sectionElement, key).InnerText = value ?? "";
		}

		XmlElement Child(XmlElement parent, string name) {
			string local = XmlConvert.EncodeLocalName(name);
			return (XmlElement)parent.SelectSingleNode(local) ?? (XmlElement)parent.AppendChild(Document.CreateElement(local));
		}
	}
}

namespace cyviRix.Prm.Client.Data {
	public static partial class PersonalStorageLib {
		static string Folder {
			get {
				string folder = Environment.GetEnvironmentVariable("PRM_PERSONAL_STORAGE");
				if (string.IsNullOrEmpty(folder)) folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "cyviRix", "PersonalStorage");
				return folder;
			}
		}

		static string FileName(string name) { return Path.Combine(Folder, name + ".xml"); }

		/// <summary>The user's stored document of that name, or an empty one.</summary>
		public static XmlDoc OpenXml(string name) {
			XmlDocument document = new XmlDocument();
			if (File.Exists(FileName(name))) document.Load(FileName(name));
			return new XmlDoc(document);
		}

		public static void SaveXml(string name, XmlDoc doc) {
			Directory.CreateDirectory(Folder);
			doc.Document.Save(FileName(name));
		}
	}
}

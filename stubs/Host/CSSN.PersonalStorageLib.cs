// Stand-in for the EHR client's personal storage (cyviRix.Framework.Util.PersonalStorageLib) and its
// XML settings document (cyviRix.Framework.Xml.XmlDoc): one XML file a name in the user's
// application-data folder, with section/key settings.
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

		public string GetSetting(string section, string key) {
			return (Document.DocumentElement.SelectSingleNode(section + "/" + key) as XmlElement)?.InnerText;
		}

		public void SetSetting(string section, string key, string value) {
			XmlNode node = Document.DocumentElement;
			foreach (string name in new[] { section, key }) node = node.SelectSingleNode(name) ?? node.AppendChild(Document.CreateElement(name));
			node.InnerText = value ?? "";
		}
	}
}

namespace cyviRix.Framework.Util {
	public static partial class PersonalStorageLib {
		static string PathOf(string name) {
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "cyviRix", name + ".xml");
		}

		public static XmlDoc OpenXml(string name) {
			XmlDocument document = new XmlDocument();
			if (File.Exists(PathOf(name))) document.Load(PathOf(name));
			return new XmlDoc(document);
		}

		public static void SaveXml(string name, XmlDoc doc) {
			Directory.CreateDirectory(Path.GetDirectoryName(PathOf(name)));
			doc.Document.Save(PathOf(name));
		}
	}
}

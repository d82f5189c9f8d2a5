// Stand-in for the EHR client's application context (cyviRix.Prm.Client.Data): the signed-in user with
// settings and practice settings held in memory, and a licence check that always refuses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using cyviRix.Prm.BusinessObject.Interfaces;
using Neo.Core;

namespace cyviRix.Prm.Client.Data {
	public partial class PrmApplicationContext {
		public PrmCurrentUser CurrentUser { get; } = new PrmCurrentUser();
		public ObjectContext CreateDefaultObjectContext() { return new ObjectContext(); }
	}

	public partial class PrmCurrentUser : ICurrentUserBase {
		readonly Dictionary<string, string> settings = new Dictionary<string, string>();
		readonly XmlDocument practiceSettings = new XmlDocument();

		public PrmCurrentUser() { practiceSettings.LoadXml("<settings><practicesettings/></settings>"); }

		public Guid UserUid { get; set; } = Guid.NewGuid();
		public string Login { get; set; } = Environment.UserName;
		public string Name { get; set; } = Environment.UserName;

		public string GetSetting(string section, string key) {
			return settings.TryGetValue(section + "/" + key, out string value) ? value : null;
		}

		public void SetSetting(string section, string key, string value, bool save) { settings[section + "/" + key] = value; }

		/// <summary>The practice-settings element at <paramref name="xpath"/> ("practicesettings/Name").</summary>
		public XmlElement GetElement(string xpath, bool create) {
			XmlElement element = (XmlElement)practiceSettings.DocumentElement.SelectSingleNode(xpath);
			if (element == null && create) {
				XmlNode parent = practiceSettings.DocumentElement;
				foreach (string name in xpath.Split('/')) parent = parent.SelectSingleNode(name) ?? parent.AppendChild(practiceSettings.CreateElement(name));
				element = (XmlElement)parent;
			}
			return element;
		}

		public void SetPracticeSetting(string name, string value) { GetElement("practicesettings/" + name, true).InnerText = value; }

		public T GetPracticeSetting<T>(string name) {
			XmlElement element = GetElement("practicesettings/" + name, false);
			if (element == null) return default(T);
			return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(element.InnerText);
		}

		/// <summary>The stand-in has no licence server: every add-in licence is refused.</summary>
		public bool ValidateLicense(string licenseCode, IWin32Window owner, string addInName, string resellerName, bool flag = false) {
			return false;
		}

		public int GetLicenseCount(string licenseCode) { return 0; }
	}

	public partial class PrmRuntimeContext : cyviRix.Framework.Context.IPRMServerPairContext {
		public Guid CurrentUserGuid => cyviRix.Prm.BusinessObject.PrmApplication.ApplicationContext.CurrentUser.UserUid;
		public Guid CurrentProviderGuid { get; set; }
		public cyviRix.Framework.Context.PrmServer Server { get; } = new cyviRix.Framework.Context.PrmServer();
	}
}

namespace cyviRix.Prm.Client.Data.PrmApplication {
	/// <summary>The same context reached through the namespace-qualified name.</summary>
	public static partial class ApplicationContext {
		public static PrmCurrentUser CurrentUser => cyviRix.Prm.BusinessObject.PrmApplication.ApplicationContext.CurrentUser;
	}

	public partial class PrmApplicationLogger { }
}

namespace cyviRix.Framework.Context {
	/// <summary>The application server the client is paired with (in-process here).</summary>
	public partial class PrmServer { }

	public partial interface IPRMServerPairContext {
		PrmServer Server { get; }
	}
}

// Stand-in for the EHR client's framework members the Midmark add-ins use: the application logger,
// the date type, XML attribute helpers, the attachment record's date and
// discrete data and the attachment find.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Linq;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using Neo.Core;

namespace cyviRix.Framework.Util {
	public static partial class Logging {
		public static log4net.ILog MyAppLogger { get; } = log4net.LogManager.GetLogger("PrmApplication");
		public static void LogMessage(log4net.ILog logger, string message, object detail) {
			if (detail is Exception exception) logger.Info(message, exception);
			else logger.Info(detail == null ? message : message + " " + detail);
		}
	}
}

namespace cyviRix.Framework.Types {
	/// <summary>The client's date-time value.</summary>
	public partial struct PrmDateTime {
		readonly DateTime value;
		public PrmDateTime(DateTime value) { this.value = value; }
		public string ToShortDateString() { return value.ToShortDateString(); }
	}
}

namespace cyviRix.Framework.Xml {
	public static partial class XUtil {
		public static T GetAttributeValue<T>(XElement element, string name, T defaultValue) {
			XAttribute attribute = element?.Attribute(name);
			if (attribute == null) return defaultValue;
			try { return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(attribute.Value); }
			catch (Exception) { return defaultValue; }
		}

		public static void SetAttributeValue<T>(XElement element, string name, T value, bool removeWhenDefault = false) {
			if (removeWhenDefault && Equals(value, default(T))) element.SetAttributeValue(name, null);
			else element.SetAttributeValue(name, Convert.ToString(value, CultureInfo.InvariantCulture));
		}
	}
}

namespace cyviRix.Prm.Client.Interfaces {
	/// <summary>Serializable: the Midmark helpers hand attachment records across application domains.</summary>
	[Serializable]
	public partial struct IAddIn_AttachmentInfo {
		public DateTime Date;
		public string DiscreteData;
	}
}

namespace cyviRix.Prm.Client.UI.BaseControls {
	public partial class ControlContext {
		/// <summary>A find's context value; the flags say whether it filters the find and whether the user may change it.</summary>
		public void Add(string key, object value, bool filter, bool readOnly) { this[key] = value; }
	}

	/// <summary>The find of attachments (find table ViewFindAttachments): the attachment view's rows; a picked row's ForeignUid is its attachment.</summary>
	public class AttachmentFindDBAccess : FindDBAccess {
		public AttachmentFindDBAccess(ObjectContext objectContext, SelectedItemsCollection selectedItemsCollection, string findTableName, ReadXmlFindAttributes xmlFindAttributes)
			: base(objectContext, selectedItemsCollection, findTableName, xmlFindAttributes) { }

		protected override IEnumerable<object> Table(Type type) { return new ViewFindAttachmentsFactory(objectContext).Find(new FetchSpecification()); }

		public override void SetSelectedItem(SelectedItem item, object o) {
			base.SetSelectedItem(item, o);
			item.ForeignUid = ((ViewFindAttachments)o).AttachmentUid;
		}
	}
}

namespace cyviRix.Prm.Client.Data {
	public partial class SelectedItem {
		/// <summary>The uid of the row the picked find row stands for (a find view's attachment, for example).</summary>
		public Guid ForeignUid { get; set; }
	}
}

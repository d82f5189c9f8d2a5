// Stand-in for the EHR client's find configuration: which data-access and result-control classes
// serve a find table. Tables not named here list the business-object table of the same name.
using System;
using System.Collections.Generic;
using System.Linq;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Find;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.BaseControls {
	public static partial class FindTables {
		/// <summary>Find table name → the FindDBAccess and ControlFindGeneric classes that serve it (null: the generic ones).</summary>
		public static readonly Dictionary<string, string[]> Tables = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase) {
			{ "Webcam", new[] { "cyviRix.Prm.AddIns.WebcamFindDBAccess", "cyviRix.Prm.AddIns.ControlFindWebcam" } },
			{ "TwainDevice", new[] { "cyviRix.Prm.AddIns.TwainFindDBAccess", "cyviRix.Prm.AddIns.ControlFindTwain" } },
			{ "CSSNScanner", new[] { null, "cyviRix.Prm.AddIns.ControlFindScanner", "ListScanner" } },
			{ "ViewFindAttachments", new[] { "cyviRix.Prm.Client.UI.BaseControls.AttachmentFindDBAccess", null } },
		};

		public static Type FindType(string fullName) {
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
		}

		/// <summary>The business-object type whose rows a generic find of this table lists.</summary>
		public static Type EntityType(string findTableName) {
			if (findTableName == null) return null;
			string name = Tables.TryGetValue(findTableName, out string[] entry) && entry.Length > 2 ? entry[2] : findTableName;
			return FindType("cyviRix.Prm.BusinessObject." + name.Replace("cyviRix.", ""));
		}

		public static ControlFindGeneric CreateControl(ObjectContext context, SelectedItemsCollection selected, string findTableName, ReadXmlFindAttributes attributes) {
			Tables.TryGetValue(findTableName ?? "", out string[] entry);
			Type accessType = entry?[0] != null ? FindType(entry[0]) : typeof(FindDBAccess);
			Type controlType = entry?[1] != null ? FindType(entry[1]) : typeof(ControlFindGeneric);
			FindDBAccess access = (FindDBAccess)Activator.CreateInstance(accessType, context ?? new ObjectContext(), selected, findTableName, attributes);
			ControlFindGeneric control;
			try { control = (ControlFindGeneric)Activator.CreateInstance(controlType, access); }
			catch (MissingMethodException) { control = (ControlFindGeneric)Activator.CreateInstance(controlType); control.Access = access; }
			control.Init((PrmSpreadSingleSheetData)Activator.CreateInstance(control.SpreadType));
			return control;
		}
	}
}

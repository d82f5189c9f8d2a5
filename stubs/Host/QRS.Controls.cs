// Stand-in for the client's form-edit control base (cyviRix.Prm.Client.UI.BaseControls.PrmDOFormEditControl):
// the name box and user-defined check box that FormEdit asks an edit control for (none by default).
namespace cyviRix.Prm.Client.UI.BaseControls {
	public partial class PrmDOFormEditControl {
		public virtual PrmTextBox NameTextBox => null;
		public virtual PrmCheckBox UserDefinedCheckBox => null;
	}
}

namespace cyviRix.Prm.Client.UI.BaseControls {
	// Designer properties of the client's labels and text boxes (data binding, modification tracking, tool tips).
	public enum CharacterCasing { None, Upper, Lower }
	public enum InputDataFormattingType { None }

	public partial class PrmLabel {
		public bool AllowModifiedEvent { get; set; }
		public bool AllowStyleOverride { get; set; }
		public bool AutoUseParentDataObject { get; set; }
		public string ColumnName { get; set; }
		public string ControlContextKey { get; set; }
		public bool Modified { get; set; }
		public bool SaveWhenModified { get; set; }
		public string ToolTipText { get; set; }
	}

	public partial class PrmTextBox {
		public bool AllowModifiedEvent { get; set; }
		public bool AutoTrimText { get; set; }
		public new CharacterCasing CharacterCasing {
			get => (CharacterCasing)base.CharacterCasing;
			set => base.CharacterCasing = value == CharacterCasing.None ? System.Windows.Forms.CharacterCasing.Normal : (System.Windows.Forms.CharacterCasing)value;
		}
		public InputDataFormattingType InputDataFormatting { get; set; }
		public bool SaveWhenModified { get; set; }
		public string ToolTipText { get; set; }
	}
}

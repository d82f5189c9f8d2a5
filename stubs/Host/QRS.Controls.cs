// Stand-in for designer properties of the client's labels and text boxes (cyviRix.Prm.Client.UI.BaseControls:
// data binding, modification tracking, tool tips) that the spot-vitals control sets.
namespace cyviRix.Prm.Client.UI.BaseControls {
	public enum CharacterCasing { None, Upper, Lower }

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
		public bool SaveWhenModified { get; set; }
		public string ToolTipText { get; set; }
	}
}

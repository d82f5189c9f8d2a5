// Stand-in for the EHR client's base controls and forms (cyviRix.Prm.Client.UI.BaseControls): the
// Prm* controls as the matching Windows Forms controls, the data-object user controls, and FormEdit,
// which hosts an edit control with OK and Cancel and calls its LoadData/SaveData.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using cyviRix.Prm.Client.Data;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.BaseControls {
	public partial class PrmLabel : Label { }
	public partial class PrmButton : Button { public PrmButton() { } public PrmButton(IContainer container) { container?.Add(this); } }
	public partial class PrmPanel : Panel { public PrmPanel() { } public PrmPanel(IContainer container) { container?.Add(this); } public string ColumnName { get; set; } public string ControlContextKey { get; set; } }
	public partial class PrmGroupBox : GroupBox { public PrmGroupBox() { } public PrmGroupBox(IContainer container) { container?.Add(this); } }
	public partial class PrmPictureBox : PictureBox { }
	public partial class PrmNumericUpDown : NumericUpDown { }
	public partial class PrmComboBox : ComboBox { public Control Label { get; set; } public bool Modified { get; set; } }

	public partial class PrmTextBox : TextBox, ISupportInitialize {
		public string ColumnName { get; set; }
		public string ControlContextKey { get; set; }
		public PrmLabel Label { get; set; }
		public object Mask { get; set; }
		public object OnEnterValue { get; set; }
		public bool Required { get; set; }
		public bool ValidateRequired() { return !Required || Text.Trim().Length > 0; }
		public void BeginInit() { }
		public void EndInit() { }
	}

	public partial class PrmCheckBox : CheckBox {
		public object Actions { get; set; }
		public string ColumnName { get; set; }
		public string ControlContextKey { get; set; }
		public void ClearData() { Checked = false; }
	}

	public partial class PrmRadioButton : RadioButton {
		public object Actions { get; set; }
		public bool AutoUseParentDataObject { get; set; }
		public bool AllowModifiedEvent { get; set; }
		public string ColumnName { get; set; }
		public object ColumnValue { get; set; }
		public string ControlContextKey { get; set; }
		public bool Modified { get; set; }
	}

	/// <summary>The cursor shown while a block runs (a wait cursor here).</summary>
	public partial class PrmCursor : IDisposable {
		readonly Control control;
		public PrmCursor(Control control) { this.control = control; if (control != null) control.Cursor = Cursors.WaitCursor; }
		public void Dispose() { if (control != null) control.Cursor = Cursors.Default; }
	}

	/// <summary>The client's base form: a tool-strip container filling it and a status bar.</summary>
	public partial class PrmForm : Form {
		protected ToolStripContainer toolStripContainer;
		readonly StatusStrip statusStrip = new StatusStrip();
		readonly ToolStripStatusLabel statusLabel = new ToolStripStatusLabel();

		public PrmForm() {
			toolStripContainer = new ToolStripContainer { Dock = DockStyle.Fill, Name = "toolStripContainer" };
			statusStrip.Items.Add(statusLabel);
			toolStripContainer.BottomToolStripPanel.Controls.Add(statusStrip);
			Controls.Add(toolStripContainer);
		}

		public bool ShowStatusBar { get => statusStrip.Visible; set => statusStrip.Visible = value; }
		public void SetStatusText(string text) { statusLabel.Text = text; }
	}

	/// <summary>A form bound to a data object, with its own object context.</summary>
	public partial class PrmDOForm : PrmForm {
		public bool AutoFireLoadSave { get; set; }
		public bool AutoSaveToDatabase { get; set; }
		public ObjectContext ObjectContext { get; set; } = new ObjectContext();
		public event EventHandler ClosingAfterSave;
		protected void OnClosingAfterSave(EventArgs e) { ClosingAfterSave?.Invoke(this, e); }
	}

	public partial class PrmUserControl : UserControl {
		public new PrmForm ParentForm => base.ParentForm as PrmForm;
	}

	/// <summary>A user control that loads from and saves to a data object; FormEdit drives it.</summary>
	public partial class PrmDOUserControl : PrmUserControl {
		bool modified;
		public PrmDataObject DataObject { get; private set; }
		public PrmDOForm ParentDOForm => base.ParentForm as PrmDOForm;
		public bool IsFormResizable { get; set; }
		public bool Modified { get => modified; set { if (modified != value) { modified = value; OnModifiedChanged(EventArgs.Empty); } } }
		public virtual bool OKButtonInitEnabled => true;
		public virtual void InitDOControl(PrmDataObject dataObject) { DataObject = dataObject; }
		public virtual void LoadData() { LoadBoundValues(); }
		public virtual bool SaveData(bool bBypassRequiredCheck) { SaveBoundValues(); return true; }
		protected virtual void OnModifiedChanged(EventArgs e) { }
	}

	public partial class PrmDOFormEditControl : PrmDOUserControl { }

	/// <summary>The row a data-object control edits.</summary>
	public partial class PrmDataObject {
		public PrmDataObject(object go, ObjectContext context) { GO = go; Context = context; }
		public object GO { get; }
		public ObjectContext Context { get; }
		public Guid GetGuid(string column) { return (Guid)(GO?.GetType().GetProperty(column)?.GetValue(GO, null) ?? Guid.Empty); }
	}

	/// <summary>Hosts an edit control with OK and Cancel: LoadData when shown, SaveData(false) on OK.</summary>
	public partial class FormEdit : PrmDOForm {
		readonly Control content;
		readonly PrmButton buttonOK = new PrmButton { Text = "OK", Name = "buttonOK" };
		readonly PrmButton buttonCancel = new PrmButton { Text = "Cancel", Name = "buttonCancel", DialogResult = DialogResult.Cancel };

		public event CancelEventHandler ClosingBeforeSave;

		public FormEdit(string caption, Guid uid, Control content) {
			this.content = content;
			Size size = content.Size;
			Text = caption;
			StartPosition = FormStartPosition.CenterParent;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
			buttons.Controls.Add(buttonCancel);
			buttons.Controls.Add(buttonOK);
			content.Dock = DockStyle.Fill;
			toolStripContainer.ContentPanel.Controls.Add(content);
			toolStripContainer.ContentPanel.Controls.Add(buttons);
			ClientSize = new Size(Math.Max(size.Width, 300), size.Height + buttons.Height + 24);
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			buttonOK.Click += OnOK;
		}

		public bool IsResizable { set { FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedDialog; } }
		public Control EditControl => content;

		/// <summary>Keeps the form within its MinimumSize, as the client's Windows form does (a Mono form does not).</summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified) {
			base.SetBoundsCore(x, y, Math.Max(width, MinimumSize.Width), Math.Max(height, MinimumSize.Height), specified);
		}

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			PrmDOUserControl control = content as PrmDOUserControl;
			if (control != null) {
				if (control.IsFormResizable) IsResizable = true;
				control.LoadData();
				buttonOK.Enabled = control.OKButtonInitEnabled;
			}
		}

		void OnOK(object sender, EventArgs e) {
			CancelEventArgs cancel = new CancelEventArgs();
			ClosingBeforeSave?.Invoke(this, cancel);
			if (cancel.Cancel) return;
			PrmDOUserControl control = content as PrmDOUserControl;
			if (control != null && !control.SaveData(false)) return;
			OnClosingAfterSave(EventArgs.Empty);
			DialogResult = DialogResult.OK;
		}
	}

	/// <summary>The client's open-file dialog (the Windows Forms one, which cannot be derived from).</summary>
	public partial class PrmOpenFileDialog : IDisposable {
		readonly OpenFileDialog dialog = new OpenFileDialog();
		public string Title { get => dialog.Title; set => dialog.Title = value; }
		public string Filter { get => dialog.Filter; set => dialog.Filter = value; }
		public int FilterIndex { get => dialog.FilterIndex; set => dialog.FilterIndex = value; }
		public bool RestoreDirectory { get => dialog.RestoreDirectory; set => dialog.RestoreDirectory = value; }
		public bool Multiselect { get => dialog.Multiselect; set => dialog.Multiselect = value; }
		public string InitialDirectory { get => dialog.InitialDirectory; set => dialog.InitialDirectory = value; }
		public string FileName { get => dialog.FileName; set => dialog.FileName = value; }
		public string[] FileNames => dialog.FileNames;
		public DialogResult ShowDialog() { return dialog.ShowDialog(); }
		public DialogResult ShowDialog(IWin32Window owner) { return dialog.ShowDialog(owner); }
		public void Dispose() { dialog.Dispose(); }
	}

	/// <summary>Shows an exception to the user.</summary>
	public static partial class ExceptionUI {
		public static void DisplayException(Exception exception) {
			MessageBox.Show(exception.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		public static void DisplayModelessException(Exception exception) { DisplayException(exception); }
	}
}

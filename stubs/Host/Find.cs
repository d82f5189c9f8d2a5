// Stand-in for the EHR client's find framework (cyviRix.Prm.Client.UI.BaseControls and
// PrmGeneralControls.Find): FormFind and FindTextControl list what a FindDBAccess returns in a
// ControlFindGeneric; the find tables are named in FindTables.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Find;
using Neo.Core;
using Neo.Core.Qualifiers;

namespace cyviRix.Prm.Client.Data {
	public partial class SelectedItem {
		public Guid GuidKey { get; set; }
		public string Name { get; set; }
		public string ExternalId { get; set; }
		public string Tag { get; set; }
		public object OtherObject { get; set; }
	}

	public partial class SelectedItemsCollection : List<SelectedItem> {
		public SelectedItem Item(int index) { return this[index]; }
	}
}

namespace cyviRix.Prm.Client.UI.BaseControls {
	/// <summary>The attributes of a find table's definition (its name and context).</summary>
	public partial class ReadXmlFindAttributes {
		public string FindTableName { get; set; }
		public ControlContext ControlContext { get; set; }
	}

	/// <summary>Key/value context a find runs in (e.g. RootObjectType=Patient).</summary>
	public partial class ControlContext : Dictionary<string, object> {
		public new void Add(string key, object value) { this[key] = value; }
	}

	/// <summary>Runs a find table's searches and turns a result row into a SelectedItem.</summary>
	public partial class FindDBAccess {
		protected readonly ObjectContext objectContext;
		protected readonly SelectedItemsCollection selectedItemsCollection;
		protected readonly string findTableName;
		protected readonly ReadXmlFindAttributes xmlFindAttributes;

		public FindDBAccess(ObjectContext objectContext, SelectedItemsCollection selectedItemsCollection, string findTableName, ReadXmlFindAttributes xmlFindAttributes) {
			this.objectContext = objectContext ?? new ObjectContext();
			this.selectedItemsCollection = selectedItemsCollection;
			this.findTableName = findTableName;
			this.xmlFindAttributes = xmlFindAttributes;
		}

		public ArrayList EntityObjectResultList { get; } = new ArrayList();

		/// <summary>Searches by the typed name (what the find control's text box holds).</summary>
		public void FindByName(string name) { Find(null, name, Guid.Empty, null); }
		public void FindByUid(Guid guid) { Find(guid); }

		protected virtual void Find(Guid guid) {
			EntityObjectResultList.Clear();
			foreach (object row in Rows()) if (((EntityObject)row).RowUid == guid) EntityObjectResultList.Add(row);
		}

		protected virtual void Find(string externalId, string name, Guid guid, string tag) {
			EntityObjectResultList.Clear();
			foreach (object row in Rows()) {
				string rowName = Convert.ToString(row.GetType().GetProperty("Name")?.GetValue(row, null));
				if (string.IsNullOrEmpty(name) || rowName.StartsWith(name, StringComparison.OrdinalIgnoreCase)) EntityObjectResultList.Add(row);
			}
		}

		public virtual void Find(DynamicQualifier qualifier, object[] udfParameters, bool ignoreAddIn) {
			ArrayList names = ConvertQualifierToArray(qualifier.QualifierFormat);
			object[] values = (object[])qualifier.Parameters;
			EntityObjectResultList.Clear();
			foreach (object row in Rows()) {
				bool match = true;
				for (int i = 0; i < names.Count; i++) {
					string wanted = Convert.ToString(values[i]).Replace("%", "");
					string value = Convert.ToString(row.GetType().GetProperty((string)names[i], System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)?.GetValue(row, null));
					match &= value.StartsWith(wanted, StringComparison.OrdinalIgnoreCase);
				}
				if (match) EntityObjectResultList.Add(row);
			}
		}

		public virtual void SetSelectedItem(SelectedItem item, object o) {
			item.GuidKey = (o as EntityObject)?.RowUid ?? Guid.Empty;
			item.Name = Convert.ToString(o.GetType().GetProperty("Name")?.GetValue(o, null));
			item.Tag = Convert.ToString(o.GetType().GetProperty("Tag")?.GetValue(o, null));
			item.ExternalId = Convert.ToString((o.GetType().GetProperty("Code") ?? o.GetType().GetProperty("ExternalId"))?.GetValue(o, null));
		}

		public virtual void Prepopulate() { Find(null, null, Guid.Empty, null); }

		/// <summary>The column names of a qualifier format "a = {0} and b = {1}", in parameter order.</summary>
		protected ArrayList ConvertQualifierToArray(string qualifierFormat) {
			ArrayList names = new ArrayList();
			if (string.IsNullOrEmpty(qualifierFormat)) return names;
			foreach (string term in qualifierFormat.Split(new[] { " and ", " AND " }, StringSplitOptions.RemoveEmptyEntries))
				names.Add(term.Split('=', ' ')[0].Trim());
			return names;
		}

		/// <summary>The rows of a business-object table (a find view's rows, where the view is built from other tables).</summary>
		protected virtual IEnumerable<object> Table(Type type) { return ObjectContext.Table(type).Cast<object>().ToList(); }

		/// <summary>The rows of the business-object table named like the find table, kept to those matching the find's context where a row has that column.</summary>
		IEnumerable<object> Rows() {
			Type type = FindTables.EntityType(findTableName);
			if (type == null) return Enumerable.Empty<object>();
			IEnumerable<object> rows = Table(type);
			foreach (KeyValuePair<string, object> pair in xmlFindAttributes?.ControlContext ?? new ControlContext()) {
				System.Reflection.PropertyInfo column = type.GetProperty(pair.Key);
				if (column != null) rows = rows.Where(row => string.Equals(Convert.ToString(column.GetValue(row, null)), Convert.ToString(pair.Value), StringComparison.OrdinalIgnoreCase));
			}
			return rows;
		}
	}

	/// <summary>The data behind a find result grid: the rows and how a column's value is read from a row.</summary>
	public partial class PrmSpreadSingleSheetData : UserControl {
		public delegate object GetDataObjectValueDelegate(object o, string name, string datatype, ref bool handled);
		public GetDataObjectValueDelegate GetDataObjectValueMethod { get; set; }
		readonly List<object> rows = new List<object>();
		public FarPoint.Win.Spread.Cells Cells { get; } = new FarPoint.Win.Spread.Cells();
		internal readonly ListBox list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };

		public PrmSpreadSingleSheetData() { Controls.Add(list); }

		public int RowCount => rows.Count;
		public T GetDataObjectForRow<T>(int row) { return (T)rows[row]; }

		public string GetValue(object o, string column) {
			bool handled = false;
			object value = GetDataObjectValueMethod?.Invoke(o, column, "string", ref handled);
			if (!handled) value = o.GetType().GetProperty(column)?.GetValue(o, null) ?? o.GetType().GetField(column)?.GetValue(o);
			return Convert.ToString(value);
		}

		public void SetRows(IEnumerable items) {
			rows.Clear();
			Cells.Clear();
			list.Items.Clear();
			foreach (object o in items) {
				Cells[rows.Count, 0].Value = GetValue(o, "Name");
				list.Items.Add(Cells[rows.Count, 0].Value);
				rows.Add(o);
			}
			if (rows.Count > 0) list.SelectedIndex = 0;
		}
	}

	public partial class PrmSpreadSingleSheetDataTemplate<T> : PrmSpreadSingleSheetData { }

	/// <summary>The client's find dialog: a name box, the result list, OK and Cancel.</summary>
	public partial class FormFind : Form {
		readonly ObjectContext context;
		public ControlFindGeneric ControlFind { get; }
		public ControlContext ControlContext { get; } = new ControlContext();

		public FormFind(ObjectContext context, string findTableName) {
			this.context = context;
			Text = "Find " + findTableName;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(360, 320);
			SelectedItemsCollection selected = new SelectedItemsCollection();
			ReadXmlFindAttributes attributes = new ReadXmlFindAttributes { FindTableName = findTableName, ControlContext = ControlContext };
			ControlFind = FindTables.CreateControl(context, selected, findTableName, attributes);
			ControlFind.Dock = DockStyle.Fill;
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
			Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
			buttons.Controls.Add(ok);
			buttons.Controls.Add(cancel);
			Controls.Add(ControlFind);
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;
			ok.Click += (s, e) => { if (!ControlFind.SelectCurrent()) DialogResult = DialogResult.None; };
		}

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			ControlFind.Prepopulate();
		}
	}

	/// <summary>A text box bound to a find table: "..." opens FormFind, the pick becomes SelectedItems (with MultiSelect, the current items start picked).</summary>
	public partial class FindTextControl : UserControl, ISupportInitialize {
		readonly TextBox text = new TextBox { Dock = DockStyle.Fill, ReadOnly = true };
		readonly Button button = new Button { Text = "...", Dock = DockStyle.Right, Width = 28 };
		SelectedItemsCollection selectedItems = new SelectedItemsCollection();

		public FindTextControl() {
			Height = 22;
			Controls.Add(text);
			Controls.Add(button);
			button.Click += (s, e) => ShowFind();
		}

		public event EventHandler SelectionChanged;
		public string ColumnName { get; set; }
		public string ControlContextKey { get; set; }
		public string FindTableName { get; set; }
		public string NameColumnName { get; set; }
		public string ToolTipText { get; set; }
		public PrmLabel Label { get; set; }
		public bool Required { get; set; }
		public bool MultiSelect { get; set; }
		public bool SaveWhenModified { get; set; }
		public bool ReadOnly { get => !button.Enabled; set => button.Enabled = !value; }
		public ControlContext ControlContext { get; } = new ControlContext();
		public SelectedItemsCollection SelectedItems => selectedItems;
		public Guid SelectedGuid { get => selectedItems.Count > 0 ? selectedItems[0].GuidKey : Guid.Empty; set => LoadData(value); }
		public string SelectedName => selectedItems.Count > 0 ? selectedItems[0].Name : null;
		public string SelectedTag => selectedItems.Count > 0 ? selectedItems[0].Tag : null;
		string SelectedNames => string.Join("; ", selectedItems.Select(i => i.Name));

		public void SetSelectedItemsCollection(SelectedItemsCollection items) { selectedItems = items ?? new SelectedItemsCollection(); text.Text = SelectedNames; Refresh(); }
		public bool ValidateRequired() { return !Required || selectedItems.Count > 0; }
		public void BeginInit() { }
		public void EndInit() { }

		/// <summary>Selects the first row of the find table whose uid matches.</summary>
		public void LoadData(Guid guid) { Select(c => c.Access.FindByUid(guid)); }

		/// <summary>Selects the first row of the find table whose name starts with <paramref name="name"/>.</summary>
		public void LoadData(string externalId, string name) { Select(c => c.Access.FindByName(name)); }

		public void ShowFind() {
			using (FormFind form = new FormFind(null, FindTableName)) {
				foreach (KeyValuePair<string, object> pair in ControlContext) form.ControlContext.Add(pair.Key, pair.Value);
				form.ControlFind.MultiSelect = MultiSelect;
				form.ControlFind.SelectedItems.AddRange(selectedItems);
				if (form.ShowDialog(this) != DialogResult.OK) return;
				SetSelection(form.ControlFind.SelectedItems);
			}
		}

		void Select(Action<ControlFindGeneric> find) {
			ControlFindGeneric control = FindTables.CreateControl(null, new SelectedItemsCollection(), FindTableName, new ReadXmlFindAttributes { FindTableName = FindTableName, ControlContext = ControlContext });
			find(control);
			control.ShowResults();
			SelectedItemsCollection items = new SelectedItemsCollection();
			if (control.Spread.RowCount > 0 && control.SelectRow(0)) items.AddRange(control.SelectedItems);
			SetSelection(items);
		}

		void SetSelection(SelectedItemsCollection items) {
			selectedItems = items;
			text.Text = SelectedNames;
			SelectionChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Find {
	using cyviRix.Prm.Client.UI.BaseControls;

	/// <summary>The search box and result grid of a find table.</summary>
	public partial class ControlFindGeneric : UserControl {
		protected PrmTextBox textExternalId = new PrmTextBox { Visible = false };
		protected PrmTextBox textName = new PrmTextBox { Dock = DockStyle.Top };
		protected CheckBox checkIncludeInactive = new CheckBox { Visible = false };
		protected CheckBox checkIncludeHidden = new CheckBox { Visible = false };
		protected CheckBox checkOnlyUserDefined = new CheckBox { Visible = false };
		protected CheckBox checkUserDefined = new CheckBox { Visible = false };

		public ControlFindGeneric() : this(null) { }

		public ControlFindGeneric(FindDBAccess findDBAccess) {
			Access = findDBAccess;
			Controls.Add(textExternalId);
			Controls.Add(checkIncludeInactive);
			Controls.Add(checkIncludeHidden);
			Controls.Add(checkOnlyUserDefined);
			Controls.Add(checkUserDefined);
			textName.TextChanged += (s, e) => { if (Access != null) Search(); };
		}

		public FindDBAccess Access { get; internal set; }
		public PrmSpreadSingleSheetData Spread { get; private set; }
		public SelectedItemsCollection SelectedItems { get; } = new SelectedItemsCollection();
		public string SelectedName => SelectedItems.Count > 0 ? SelectedItems[0].Name : null;
		public Guid SelectedGuid => SelectedItems.Count > 0 ? SelectedItems[0].GuidKey : Guid.Empty;

		public virtual Type SpreadType => typeof(PrmSpreadSingleSheetData);

		/// <summary>Several rows can be picked (Ctrl- and Shift-click); the picked items' rows start picked.</summary>
		public bool MultiSelect {
			get => Spread.list.SelectionMode == SelectionMode.MultiExtended;
			set => Spread.list.SelectionMode = value ? SelectionMode.MultiExtended : SelectionMode.One;
		}

		public virtual void Init(PrmSpreadSingleSheetData spread) {
			Spread = spread;
			spread.Dock = DockStyle.Fill;
			Controls.Add(spread);
			Controls.Add(textName);
			spread.BringToFront();
		}

		/// <summary>Fills the base fields of the picked item; add-in finds add their own.</summary>
		public virtual bool SetSelectedItem(SelectedItem item, Guid guid, FarPoint.Win.Spread.Cells cells, int row) {
			item.GuidKey = guid;
			if (item.Name == null) item.Name = Convert.ToString(cells[row, 0].Value);
			return true;
		}

		protected virtual void AppendFindQualifier(DynamicQualifier qualifier, ArrayList udfParameters) {
			qualifier.AppendCondition("name", textName.Text + "%");
		}

		/// <summary>Runs the search the user typed, through the qualifier the control builds.</summary>
		public void Search() {
			DynamicQualifier qualifier = new DynamicQualifier();
			AppendFindQualifier(qualifier, new ArrayList());
			Access.Find(qualifier, null, false);
			ShowResults();
		}

		public void Prepopulate() { Access.Prepopulate(); ShowResults(); }
		public void ShowResults() {
			Spread.SetRows(Access.EntityObjectResultList);
			if (!MultiSelect || SelectedItems.Count == 0) return;
			Spread.list.ClearSelected();
			for (int row = 0; row < Spread.RowCount; row++)
				if (SelectedItems.Any(i => i.GuidKey == ((EntityObject)Access.EntityObjectResultList[row]).RowUid)) Spread.list.SetSelected(row, true);
		}

		/// <summary>Picks the rows selected in the list (one, or with MultiSelect every selected row).</summary>
		public bool SelectCurrent() {
			SelectedItems.Clear();
			return Spread.list.SelectedIndices.Count > 0 && Spread.list.SelectedIndices.Cast<int>().ToList().All(Pick);
		}

		public bool SelectRow(int row) {
			SelectedItems.Clear();
			return Pick(row);
		}

		bool Pick(int row) {
			object o = Access.EntityObjectResultList[row];
			SelectedItem item = new SelectedItem();
			Access.SetSelectedItem(item, o);
			if (!SetSelectedItem(item, item.GuidKey, Spread.Cells, row)) return false;
			SelectedItems.Add(item);
			return true;
		}
	}
}

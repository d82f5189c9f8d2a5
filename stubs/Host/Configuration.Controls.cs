// Stand-in for the EHR client's pieces that the add-in settings editors use
// (cyviRix.Prm.Client.UI.BaseControls and .Spread): DOControlUtility (control values to and from an
// add-in's data string), FindTextControl.SaveDataString, the single-sheet spread with its named column
// definitions and find-control cells, NumericRangeUtil and XmlUtil.GetAttributeValue.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls.Spread;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// Writes the values of a control tree into a data string and back: one element per value control,
    /// keyed by its ColumnName, or its Name when it has none (XML: &lt;data&gt;&lt;value key=".."&gt;text&lt;/value&gt;..&lt;/data&gt;).
    /// Radio buttons that share a ColumnName store the ColumnValue of the checked one.
    /// </summary>
    public static partial class DOControlUtility
    {
        public static void LoadDataString(Control.ControlCollection controls, string data, bool keepUnlisted)
        {
            if (string.IsNullOrEmpty(data)) return;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(data);
            Dictionary<string, XmlElement> values = doc.DocumentElement.ChildNodes.OfType<XmlElement>().GroupBy(e => e.GetAttribute("key")).ToDictionary(g => g.Key, g => g.First());
            foreach (Control control in ValueControls(controls))
            {
                XmlElement element;
                if (!values.TryGetValue(KeyOf(control), out element)) continue;
                string text = element.InnerText;
                PrmRadioButton radio = control as PrmRadioButton;
                if (radio != null && radio.ColumnName != null) radio.Checked = Convert.ToString(radio.ColumnValue) == text;
                else if (control is CheckBox) ((CheckBox)control).Checked = text == "True";
                else if (control is RadioButton) ((RadioButton)control).Checked = text == "True";
                else if (control is NumericUpDown) ((NumericUpDown)control).Value = decimal.Parse(text, CultureInfo.InvariantCulture);
                else if (control is FindTextControl) ((FindTextControl)control).SetSelectedItemsCollection(ItemsOf(element));
                else control.Text = text;
            }
        }

        public static void SaveDataString(Control.ControlCollection controls, ref string data)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("data"));
            foreach (Control control in ValueControls(controls))
            {
                PrmRadioButton radio = control as PrmRadioButton;
                if (radio != null && radio.ColumnName != null && !radio.Checked) continue;
                XmlElement element = doc.CreateElement("value");
                element.SetAttribute("key", KeyOf(control));
                if (radio != null && radio.ColumnName != null) element.InnerText = Convert.ToString(radio.ColumnValue);
                else if (control is CheckBox) element.InnerText = ((CheckBox)control).Checked.ToString();
                else if (control is RadioButton) element.InnerText = ((RadioButton)control).Checked.ToString();
                else if (control is NumericUpDown) element.InnerText = ((NumericUpDown)control).Value.ToString(CultureInfo.InvariantCulture);
                else if (control is FindTextControl)
                    foreach (SelectedItem item in ((FindTextControl)control).SelectedItems)
                    {
                        XmlElement child = doc.CreateElement("item");
                        child.SetAttribute("uid", item.GuidKey.ToString());
                        child.SetAttribute("name", item.Name);
                        element.AppendChild(child);
                    }
                else element.InnerText = control.Text;
                doc.DocumentElement.AppendChild(element);
            }
            data = doc.OuterXml;
        }

        private static string KeyOf(Control control)
        {
            PropertyDescriptor column = TypeDescriptor.GetProperties(control)["ColumnName"];
            return (column == null ? null : (string)column.GetValue(control)) ?? control.Name;
        }

        private static SelectedItemsCollection ItemsOf(XmlElement element)
        {
            SelectedItemsCollection items = new SelectedItemsCollection();
            items.AddRange(element.ChildNodes.OfType<XmlElement>().Select(e => new SelectedItem { GuidKey = new Guid(e.GetAttribute("uid")), Name = e.GetAttribute("name") }));
            return items;
        }

        /// <summary>The controls that hold a value, depth first; a find control's own parts are not descended into.</summary>
        private static IEnumerable<Control> ValueControls(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                if (control is TextBoxBase || control is ButtonBase && !(control is Button) || control is NumericUpDown || control is FindTextControl || control is ComboBox)
                    yield return control;
                if (!(control is FindTextControl) && !(control is NumericUpDown))
                    foreach (Control child in ValueControls(control.Controls)) yield return child;
            }
        }
    }

    public partial class FindTextControl
    {
        /// <summary>
        /// The selection as XML attribute text: FindTableName, SelectedItem (the count), then UidN and
        /// NameN for each item. Nothing when no item is selected.
        /// </summary>
        public bool SaveDataString(bool includeTableName, out string xmlAttributes)
        {
            StringBuilder text = new StringBuilder();
            if (SelectedItems.Count > 0)
            {
                if (includeTableName) text.Append("FindTableName=\"" + SecurityElement.Escape(FindTableName) + "\" ");
                text.Append("SelectedItem=\"" + SelectedItems.Count + "\"");
                for (int i = 0; i < SelectedItems.Count; i++)
                    text.Append(" Uid" + i + "=\"" + SelectedItems[i].GuidKey + "\" Name" + i + "=\"" + SecurityElement.Escape(SelectedItems[i].Name ?? "") + "\"");
            }
            xmlAttributes = text.ToString();
            return SelectedItems.Count > 0;
        }
    }

    /// <summary>One column of a named spread definition.</summary>
    public partial class SpreadColumnDefinition
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public Func<ICellType> CreateCellType { get; set; }
    }

    /// <summary>A single-sheet spread whose columns come from a column definition named in the client's settings.</summary>
    public partial class PrmSpreadSingleSheet : UserControl, ISupportInitialize
    {
        /// <summary>The client's spread column definitions by name.</summary>
        public static readonly Dictionary<string, SpreadColumnDefinition[]> ColumnDefinitions = new Dictionary<string, SpreadColumnDefinition[]>
        {
            { "CaseRequiredProcedureCodes", new[] {
                new SpreadColumnDefinition { Name = "CaseType", Label = "Case Type", CreateCellType = () => new PrmColumnFindControl("cyviRix.CaseType", false) },
                new SpreadColumnDefinition { Name = "AccountType", Label = "Account Type", CreateCellType = () => new PrmColumnFindControl("cyviRix.AccountType", true) },
                new SpreadColumnDefinition { Name = "VisitNumber", Label = "Visit Number", CreateCellType = () => new PrmColumnTextBox() },
                new SpreadColumnDefinition { Name = "ClinicalNoteType", Label = "Clinical Note Type", CreateCellType = () => new PrmColumnFindControl("cyviRix.ListClinicalNoteType", true) },
                new SpreadColumnDefinition { Name = "ProcedureCode", Label = "Procedure Code", CreateCellType = () => new PrmColumnFindControl("cyviRix.ListProcedure", true) },
                new SpreadColumnDefinition { Name = "OnMatch", Label = "On Match", CreateCellType = () => new PrmColumnComboBox { Items = new[] { "Continue", "Stop" } } },
                new SpreadColumnDefinition { Name = "MatchFailedMessage", Label = "Message", CreateCellType = () => new PrmColumnTextBox() },
                new SpreadColumnDefinition { Name = "Delete", Label = "" } } },
        };

        private readonly FpSpread spread = new FpSpread { Dock = DockStyle.Fill };
        private string columnDefinitionName;

        public PrmSpreadSingleSheet()
        {
            Controls.Add(spread);
            spread.CellClick += (s, e) => { if (CellClick != null) CellClick(this, e); };
            spread.CellClick += (s, e) => PickFindValue(e.Row, e.Column);
            spread.EditModeOff += (s, e) =>
            {
                ICellType type = Sheet.Columns[Sheet.ActiveColumnIndex].CellType;
                if (type is PrmColumnTextBox) ((PrmColumnTextBox)type).OnEditingStopped(this);
                if (type is PrmColumnComboBox) ((PrmColumnComboBox)type).OnEditorValueChanged(this);
            };
        }

        public event CellClickEventHandler CellClick;

        public FpSpread Spread { get { return spread; } }
        public SheetView Sheet { get { return spread.ActiveSheet; } }
        public Rows Rows { get { return Sheet.Rows; } }
        public Columns Columns { get { return Sheet.Columns; } }
        public Cells Cells { get { return Sheet.Cells; } }
        public int RowCount { get { return Sheet.RowCount; } set { Sheet.RowCount = value; } }
        public int ColumnCount { get { return Sheet.ColumnCount; } }
        public int ActiveRowIndex { get { return Sheet.ActiveRowIndex; } set { Sheet.ActiveRowIndex = value; } }
        public int ActiveColumnIndex { get { return Sheet.ActiveColumnIndex; } set { Sheet.ActiveColumnIndex = value; } }
        public bool EditModePermanent { get { return spread.EditModePermanent; } set { spread.EditModePermanent = value; } }
        public bool EnableDeleteItem { get; set; }
        public TextTipPolicy TextTipPolicy { get { return spread.TextTipPolicy; } set { spread.TextTipPolicy = value; } }

        /// <summary>Setting it replaces the columns with the named definition's (DataField = the column's name).</summary>
        public string ColumnDefinitionName
        {
            get { return columnDefinitionName; }
            set
            {
                columnDefinitionName = value;
                if (value == null) return;
                SpreadColumnDefinition[] definition = ColumnDefinitions[value];
                Sheet.ColumnCount = 0;
                Sheet.ColumnCount = definition.Length;
                for (int i = 0; i < definition.Length; i++)
                {
                    Column column = Sheet.Columns[i];
                    column.DataField = definition[i].Name;
                    column.Label = definition[i].Label;
                    column.CellType = definition[i].CreateCellType == null ? null : definition[i].CreateCellType();
                    PrmColumnFindControl find = column.CellType as PrmColumnFindControl;
                    if (find != null) ((FindTextControl)find.FindControl).SelectionChanged += (s, e) =>
                        Cells[ActiveRowIndex, column.Index].Value = new PrmCellFindControlValue(((FindTextControl)s).SelectedName, ((FindTextControl)s).SelectedGuid, ((FindTextControl)s).SelectedItems);
                }
            }
        }

        /// <summary>The index of the column the definition names <paramref name="name"/>, or -1.</summary>
        public int GetColumnIndex(string name)
        {
            Column column = Columns.Cast<Column>().FirstOrDefault(c => c.DataField == name);
            return column == null ? -1 : column.Index;
        }

        /// <summary>Clears every cell and row tag; the row count stays.</summary>
        public void Clear() { Sheet.ClearRange(); }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>A click on a find-control cell opens the find for that row; the pick becomes the cell's value.</summary>
        private void PickFindValue(int row, int column)
        {
            PrmColumnFindControl find = Columns[column].CellType as PrmColumnFindControl;
            if (find == null || Columns[column].Locked) return;
            ActiveRowIndex = row;
            FindTextControl control = (FindTextControl)find.FindControl;
            PrmCellFindControlValue value = Cells[row, column].Value as PrmCellFindControlValue;
            control.SetSelectedItemsCollection(value == null ? null : value.SelectedItems);
            control.ShowFind();
        }
    }
}

namespace cyviRix.Prm.Client.UI.BaseControls.Spread
{
    /// <summary>A spread column whose cells are picked from a find table; the cell value is a PrmCellFindControlValue.</summary>
    public partial class PrmColumnFindControl : ICellType
    {
        public PrmColumnFindControl(string findTableName, bool multiSelect)
        {
            FindControl = new FindTextControl { FindTableName = findTableName, MultiSelect = multiSelect };
        }

        public Control FindControl { get; private set; }
        public string Format(object value) { return value == null ? "" : value.ToString(); }
    }

    /// <summary>The value of a find-control cell: the first item's name and uid and all selected items.</summary>
    public partial class PrmCellFindControlValue
    {
        public PrmCellFindControlValue(string name, Guid selectedGuid, SelectedItemsCollection selectedItems)
        {
            Name = name;
            SelectedGuid = selectedGuid;
            SelectedItems = selectedItems;
        }

        public string Name { get; private set; }
        public Guid SelectedGuid { get; private set; }
        public SelectedItemsCollection SelectedItems { get; private set; }
        public override string ToString() { return SelectedItems == null ? Name : string.Join("; ", SelectedItems.Select(i => i.Name)); }
    }

    /// <summary>A typed-text column; EditingStopped is raised when an edit in it ends.</summary>
    public partial class PrmColumnTextBox : TextCellType
    {
        public event EventHandler EditingStopped;
        internal void OnEditingStopped(object sender) { if (EditingStopped != null) EditingStopped(sender, EventArgs.Empty); }
    }

    /// <summary>A choice column (the cell value is the item index); EditorValueChanged is raised when the choice changes.</summary>
    public partial class PrmColumnComboBox : ComboBoxCellType
    {
        public event EventHandler EditorValueChanged;
        internal void OnEditorValueChanged(object sender) { if (EditorValueChanged != null) EditorValueChanged(sender, EventArgs.Empty); }
    }
}

namespace cyviRix.Framework.Util
{
    /// <summary>Checks number lists such as "1-3;5": numbers or ascending ranges separated by ';'.</summary>
    public partial class NumericRangeUtil
    {
        public bool IsNumberRangeValid(string ranges, ref string errorText)
        {
            foreach (string part in (ranges ?? "").Split(';'))
            {
                string[] bounds = part.Trim().Split('-');
                int low, high;
                if (bounds.Length > 2 || !int.TryParse(bounds[0].Trim(), out low) || !int.TryParse(bounds[bounds.Length - 1].Trim(), out high))
                {
                    errorText = "'" + part.Trim() + "' is not a number or a range.";
                    return false;
                }
                if (low > high)
                {
                    errorText = "'" + part.Trim() + "' is not an ascending range.";
                    return false;
                }
            }
            return true;
        }
    }
}

namespace cyviRix.Framework.Xml
{
    public static partial class XmlUtil
    {
        /// <summary>The attribute read as a bool, or the default when missing or not a bool.</summary>
        public static bool GetAttributeValue(XmlElement element, string name, bool defaultValue)
        {
            bool value;
            return element != null && bool.TryParse(element.GetAttribute(name), out value) ? value : defaultValue;
        }
    }
}

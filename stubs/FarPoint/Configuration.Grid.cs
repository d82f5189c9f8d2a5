// Stand-in for FarPoint Spread for Windows Forms (commercial, not served by NuGet): the part of
// the grid that the add-in settings editors use. A SheetView holds rows, columns and cell values
// in memory; FpSpread shows the active sheet in a DataGridView, writes edited text back to the
// sheet and raises CellClick and EditModeOff. Own code, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FarPoint.Win.Spread.CellType;

namespace FarPoint.Win.Spread
{
    public enum TextTipPolicy { Off, Floating, Fixed }

    public delegate void CellClickEventHandler(object sender, CellClickEventArgs e);

    public partial class CellClickEventArgs : EventArgs
    {
        public CellClickEventArgs(int row, int column) { Row = row; Column = column; }
        public int Row { get; private set; }
        public int Column { get; private set; }
    }

    public partial class Row
    {
        internal readonly SheetView Sheet;
        internal Row(SheetView sheet) { Sheet = sheet; }
        public int Index { get { return Sheet.RowList.IndexOf(this); } }
        public object Tag { get; set; }
        public void Remove() { Sheet.RemoveRows(Index, 1); }
    }

    public partial class Column
    {
        internal readonly SheetView Sheet;
        internal Column(SheetView sheet) { Sheet = sheet; }
        public int Index { get { return Sheet.ColumnList.IndexOf(this); } }
        public bool Locked { get; set; }
        public ICellType CellType { get; set; }
        public string Label { get; set; }
        public string DataField { get; set; }
    }

    public partial class Rows : IEnumerable
    {
        private readonly SheetView sheet;
        internal Rows(SheetView sheet) { this.sheet = sheet; }
        public Row this[int index] { get { return sheet.RowList[index]; } }
        public int Count { get { return sheet.RowList.Count; } }
        public IEnumerator GetEnumerator() { return sheet.RowList.ToList().GetEnumerator(); }
    }

    public partial class Columns : IEnumerable
    {
        private readonly SheetView sheet;
        internal Columns(SheetView sheet) { this.sheet = sheet; }
        public Column this[int index] { get { return sheet.ColumnList[index]; } }
        public int Count { get { return sheet.ColumnList.Count; } }
        public IEnumerator GetEnumerator() { return sheet.ColumnList.ToList().GetEnumerator(); }
    }

    public partial class Cells
    {
        /// <summary>Moves each cell to the row <paramref name="map"/> gives for its row; a negative row drops the cell.</summary>
        internal void MapRows(Func<int, int> map)
        {
            List<KeyValuePair<(int, int), Cell>> old = cells.ToList();
            cells.Clear();
            foreach (KeyValuePair<(int, int), Cell> pair in old)
            {
                int row = map(pair.Key.Item1);
                if (row >= 0) cells[(row, pair.Key.Item2)] = pair.Value;
            }
        }
    }

    public partial class SheetView
    {
        internal readonly List<Row> RowList = new List<Row>();
        internal readonly List<Column> ColumnList = new List<Column>();
        internal event EventHandler Changed;

        public SheetView()
        {
            Rows = new Rows(this);
            Columns = new Columns(this);
            Cells = new Cells();
        }

        public Rows Rows { get; private set; }
        public Columns Columns { get; private set; }
        public Cells Cells { get; private set; }
        public int ActiveRowIndex { get; set; }
        public int ActiveColumnIndex { get; set; }

        public int RowCount
        {
            get { return RowList.Count; }
            set
            {
                while (RowList.Count < value) RowList.Add(new Row(this));
                if (RowList.Count > value) { Cells.MapRows(r => r < value ? r : -1); RowList.RemoveRange(value, RowList.Count - value); }
                OnChanged();
            }
        }

        public int ColumnCount
        {
            get { return ColumnList.Count; }
            set
            {
                while (ColumnList.Count < value) ColumnList.Add(new Column(this));
                if (ColumnList.Count > value) ColumnList.RemoveRange(value, ColumnList.Count - value);
                OnChanged();
            }
        }

        /// <summary>Takes the row at fromIndex out and puts it back at toIndex; the rows between shift by one.</summary>
        public void MoveRow(int fromIndex, int toIndex, bool moveContent)
        {
            if (moveContent) Cells.MapRows(r => r == fromIndex ? toIndex : fromIndex < toIndex ? (r > fromIndex && r <= toIndex ? r - 1 : r) : (r >= toIndex && r < fromIndex ? r + 1 : r));
            Row row = RowList[fromIndex];
            RowList.RemoveAt(fromIndex);
            RowList.Insert(toIndex, row);
            OnChanged();
        }

        public void RemoveRows(int index, int count)
        {
            Cells.MapRows(r => r < index ? r : r < index + count ? -1 : r - count);
            RowList.RemoveRange(index, count);
            if (ActiveRowIndex >= RowList.Count) ActiveRowIndex = Math.Max(0, RowList.Count - 1);
            OnChanged();
        }

        /// <summary>Clears every cell value and row tag; the row and column counts stay.</summary>
        public void ClearRange()
        {
            Cells.Clear();
            foreach (Row row in RowList) row.Tag = null;
            OnChanged();
        }

        internal void OnChanged()
        {
            if (Changed != null) Changed(this, EventArgs.Empty);
        }
    }

    /// <summary>The spread control: shows its active sheet in a DataGridView in virtual mode.</summary>
    public partial class FpSpread : Control
    {
        private readonly DataGridView grid = new DataGridView();
        private bool filling;

        public event CellClickEventHandler CellClick;
        /// <summary>Raised after the user has finished editing a cell and its value is in the sheet.</summary>
        public event EventHandler EditModeOff;

        public FpSpread()
        {
            ActiveSheet = new SheetView();
            ActiveSheet.Changed += (s, e) => Fill();
            grid.Dock = DockStyle.Fill;
            grid.VirtualMode = true;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.RowHeadersVisible = false;
            grid.CellValueNeeded += (s, e) =>
            {
                if (e.RowIndex >= ActiveSheet.RowCount || e.ColumnIndex >= ActiveSheet.ColumnCount) return;
                ICellType type = ActiveSheet.Columns[e.ColumnIndex].CellType;
                object value = ActiveSheet.Cells[e.RowIndex, e.ColumnIndex].Value;
                e.Value = type != null ? type.Format(value) : Convert.ToString(value);
            };
            grid.CellValuePushed += (s, e) =>
            {
                ITextEditor editor = ActiveSheet.Columns[e.ColumnIndex].CellType as ITextEditor;
                string text = e.Value as string;
                ActiveSheet.Cells[e.RowIndex, e.ColumnIndex].Value = editor != null ? editor.Parse(text) : string.IsNullOrEmpty(text) ? null : text;
            };
            grid.CellClick += (s, e) => { if (e.RowIndex >= 0) { Activate(e.RowIndex, e.ColumnIndex); RaiseCellClick(e.RowIndex, e.ColumnIndex); } };
            grid.CurrentCellChanged += (s, e) => { if (!filling && grid.CurrentCell != null) Activate(grid.CurrentCell.RowIndex, grid.CurrentCell.ColumnIndex); };
            grid.CellEndEdit += (s, e) =>
            {
                Activate(e.RowIndex, e.ColumnIndex);
                if (EditModeOff != null) EditModeOff(this, EventArgs.Empty);
            };
            Controls.Add(grid);
        }

        public SheetView ActiveSheet { get; private set; }
        public bool EditModePermanent { get; set; }
        public TextTipPolicy TextTipPolicy { get; set; }

        public void RaiseCellClick(int row, int column)
        {
            if (CellClick != null) CellClick(this, new CellClickEventArgs(row, column));
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            Fill();
        }

        private void Activate(int row, int column)
        {
            ActiveSheet.ActiveRowIndex = row;
            ActiveSheet.ActiveColumnIndex = column;
        }

        /// <summary>Brings the grid's columns and row count in line with the sheet and repaints it.</summary>
        private void Fill()
        {
            filling = true;
            try
            {
                SheetView sheet = ActiveSheet;
                grid.RowCount = 0;
                grid.Columns.Clear();
                foreach (Column col in sheet.Columns)
                {
                    DataGridViewColumn column = col.CellType is ButtonCellType ? (DataGridViewColumn)new DataGridViewButtonColumn() : new DataGridViewTextBoxColumn();
                    column.HeaderText = col.Label ?? col.DataField;
                    column.ReadOnly = col.Locked || !(col.CellType == null || col.CellType is ITextEditor);
                    grid.Columns.Add(column);
                }
                if (grid.Columns.Count > 0) grid.RowCount = sheet.RowCount;
                grid.Invalidate();
            }
            finally { filling = false; }
        }
    }
}

namespace FarPoint.Win.Spread.CellType
{
    /// <summary>How a column shows its cell values.</summary>
    public partial interface ICellType
    {
        string Format(object value);
    }

    /// <summary>A cell type whose cells the user types into; Parse turns the text into the cell value.</summary>
    public partial interface ITextEditor
    {
        object Parse(string text);
    }

    public partial class ButtonCellType : ICellType
    {
        public string Text { get; set; }
        public string Format(object value) { return Text; }
    }

    public partial class TextCellType : ICellType, ITextEditor
    {
        public virtual string Format(object value) { return value == null ? "" : value.ToString(); }
        public virtual object Parse(string text) { return string.IsNullOrEmpty(text) ? null : text; }
    }

    /// <summary>A list of choices; the cell value is the index of the chosen item.</summary>
    public partial class ComboBoxCellType : ICellType, ITextEditor
    {
        public string[] Items { get; set; }
        public string Format(object value) { return value is int && (int)value >= 0 && (int)value < Items.Length ? Items[(int)value] : ""; }
        public object Parse(string text) { int i = Array.IndexOf(Items, text); return i >= 0 ? (object)i : null; }
    }
}

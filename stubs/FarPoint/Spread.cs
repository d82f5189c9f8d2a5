// Stand-in for FarPoint Spread (FarPoint.Win.Spread, not served): the cell grid values the client's
// find results and spreads are read through.
using System.Collections.Generic;

namespace FarPoint.Win.Spread {
	public partial class Cell {
		public object Value { get; set; }
		public string Text { get => System.Convert.ToString(Value); set => Value = value; }
	}

	/// <summary>The cells of a sheet, addressed by row and column.</summary>
	public partial class Cells {
		readonly Dictionary<(int, int), Cell> cells = new Dictionary<(int, int), Cell>();
		public Cell this[int row, int column] {
			get {
				if (!cells.TryGetValue((row, column), out Cell cell)) cells[(row, column)] = cell = new Cell();
				return cell;
			}
		}
		public void Clear() { cells.Clear(); }
	}
}

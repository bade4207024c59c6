// Stand-in for the Infragistics WinForms grid (Infragistics.Win.UltraWinGrid): rows and cells of
// the grid over the rows of its data source. A value written to a cell goes into the bound row as
// a pending edit, which Update/UpdateData commits.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
	/// <summary>
	/// Cells of bound columns keep no value of their own: a cell reads and writes its DataRow's
	/// field, its first write keeps the earlier value for CancelUpdate, and Update ends the DataRow
	/// edit. Band always gives the first band, unlike Infragistics, where a row of a child band
	/// reports that band.
	/// </summary>
	public class RowsCollection : IEnumerable<UltraGridRow>
	{
		private readonly UltraGrid m_grid;

		internal RowsCollection(UltraGrid grid)
		{
			m_grid = grid;
		}

		private List<UltraGridRow> List { get { return m_grid.RowList; } }

		public int Count { get { return List.Count; } }

		public UltraGridRow this[int index] { get { return List[index]; } }

		/// <summary>
		/// All three arguments are ignored here and a copy of the top-level rows comes back, while
		/// Infragistics picks the rows by the row type and bands given.
		/// </summary>
		public IEnumerable GetRowEnumerator(GridRowType rowType, UltraGridBand band, UltraGridBand parentBand)
		{
			return new List<UltraGridRow>(List);
		}

		// Applies the band's sorted columns now, so the rows follow the displayed order.
		public void EnsureSortedAndFiltered()
		{
			// No row filter is applied here, unlike Infragistics, which filters the rows as well
			// as sorting them.
			m_grid.SortRows();
		}

		public IEnumerator<UltraGridRow> GetEnumerator()
		{
			return new List<UltraGridRow>(List).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class UltraGridRow
	{
		private readonly UltraGrid m_grid;
		private CellsCollection m_cells;

		internal UltraGridRow(UltraGrid grid, DataRow dataRow, object listObject)
		{
			m_grid = grid;
			DataRow = dataRow;
			ListObject = listObject;
			Index = -1;
		}

		internal DataRow DataRow { get; private set; }
		// Cells holding an edit not yet committed.
		internal bool HasPendingEdit { get; set; }

		public object ListObject { get; private set; }
		public int Index { get; internal set; }
		public UltraGridBand Band { get { return m_grid.DisplayLayout.Bands[0]; } }
		public ShowExpansionIndicator ExpansionIndicator { get; set; }

		public CellsCollection Cells
		{
			get
			{
				if (m_cells == null)
					m_cells = new CellsCollection(this);
				return m_cells;
			}
		}

		internal UltraGrid Grid { get { return m_grid; } }

		// Commits the row's pending cell edits to the data source.
		public bool Update()
		{
			if (HasPendingEdit)
			{
				HasPendingEdit = false;
				if (m_cells != null)
					m_cells.ForgetOriginals();
				if (DataRow != null && DataRow.RowState != DataRowState.Detached && DataRow.HasVersion(DataRowVersion.Proposed))
					DataRow.EndEdit();
			}
			return true;
		}

		public bool Delete()
		{
			return Delete(true);
		}

		public bool Delete(bool displayPrompt)
		{
			return m_grid.DeleteRows(new UltraGridRow[] { this }, displayPrompt);
		}

		// Whether the data row has rows in a child relation of its table.
		public bool HasChild()
		{
			if (DataRow == null || DataRow.RowState == DataRowState.Deleted || DataRow.RowState == DataRowState.Detached)
				return false;
			foreach (DataRelation relation in DataRow.Table.ChildRelations)
				if (DataRow.GetChildRows(relation).Length > 0)
					return true;
			return false;
		}

		// Child rows are not shown by the stand-in, so there is nothing to collapse.
		public void CollapseAll()
		{
		}
	}

	public class CellsCollection : IEnumerable<UltraGridCell>
	{
		private readonly UltraGridRow m_row;
		private readonly Dictionary<UltraGridColumn, UltraGridCell> m_cells = new Dictionary<UltraGridColumn, UltraGridCell>();

		internal CellsCollection(UltraGridRow row)
		{
			m_row = row;
		}

		private ColumnsCollection Columns { get { return m_row.Band.Columns; } }

		public UltraGridCell this[int index] { get { return this[Columns[index]]; } }

		public UltraGridCell this[string key]
		{
			get
			{
				UltraGridColumn column = Columns[key];
				if (column == null)
					throw new ArgumentException("Колонка не найдена: " + key, "key");
				return this[column];
			}
		}

		public UltraGridCell this[UltraGridColumn column]
		{
			get
			{
				UltraGridCell cell;
				if (!m_cells.TryGetValue(column, out cell))
				{
					cell = new UltraGridCell(m_row, column);
					m_cells.Add(column, cell);
				}
				return cell;
			}
		}

		internal UltraGridCell Find(UltraGridColumn column)
		{
			UltraGridCell cell;
			m_cells.TryGetValue(column, out cell);
			return cell;
		}

		public int IndexOf(string key)
		{
			return Columns.IndexOf(key);
		}

		internal void ForgetOriginals()
		{
			foreach (UltraGridCell cell in m_cells.Values)
				cell.ForgetOriginal();
		}

		public IEnumerator<UltraGridCell> GetEnumerator()
		{
			List<UltraGridCell> list = new List<UltraGridCell>();
			foreach (UltraGridColumn column in Columns)
				list.Add(this[column]);
			return list.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class UltraGridCell
	{
		private object m_value;
		private bool m_hasOriginal;
		private object m_original;
		private Appearance m_appearance;
		private ColumnStyle m_style;

		internal UltraGridCell(UltraGridRow row, UltraGridColumn column)
		{
			Row = row;
			Column = column;
		}

		public UltraGridRow Row { get; private set; }
		public UltraGridColumn Column { get; private set; }

		public Appearance Appearance
		{
			get
			{
				if (m_appearance == null)
				{
					m_appearance = new Appearance();
					m_appearance.Changed += delegate { Row.Grid.RefreshRow(Row); };
				}
				return m_appearance;
			}
		}

		internal bool HasAppearance { get { return m_appearance != null; } }

		// The cell's own editor style; Default uses the column's.
		public ColumnStyle Style
		{
			get { return m_style; }
			set { m_style = value; Row.Grid.RefreshRow(Row); }
		}

		internal ColumnStyle EffectiveStyle { get { return m_style != ColumnStyle.Default ? m_style : Column.Style; } }

		public object Value
		{
			get { return RawValue; }
			set { Row.Grid.SetCellValue(this, value, false); }
		}

		// The value as stored: the bound field (with a pending edit) or the grid's own value.
		internal object RawValue
		{
			get
			{
				DataRow dataRow = Row.DataRow;
				if (Column.DataColumn != null && dataRow != null && dataRow.Table == Column.DataColumn.Table && dataRow.RowState != DataRowState.Detached)
				{
					if (dataRow.RowState == DataRowState.Deleted)
						return dataRow[Column.DataColumn, DataRowVersion.Original];
					return dataRow[Column.DataColumn];
				}
				return m_value ?? Column.DefaultCellValue ?? DBNull.Value;
			}
			set
			{
				DataRow dataRow = Row.DataRow;
				if (Column.DataColumn != null && dataRow != null && dataRow.Table == Column.DataColumn.Table)
				{
					if (!dataRow.HasVersion(DataRowVersion.Proposed))
						dataRow.BeginEdit();
					dataRow[Column.DataColumn] = value ?? DBNull.Value;
				}
				else
					m_value = value;
			}
		}

		// The text the grid shows for the value.
		public string Text
		{
			get { return UltraGrid.FormatValue(RawValue, Column, EffectiveStyle); }
		}

		internal void Write(object value)
		{
			if (!m_hasOriginal)
			{
				m_original = RawValue;
				m_hasOriginal = true;
			}
			RawValue = value;
			Row.HasPendingEdit = true;
		}

		// Puts back the value the cell had before its uncommitted edit.
		public void CancelUpdate()
		{
			if (!m_hasOriginal)
				return;
			RawValue = m_original;
			m_hasOriginal = false;
			Row.Grid.RefreshRow(Row);
		}

		internal void ForgetOriginal()
		{
			m_hasOriginal = false;
			m_original = null;
		}
	}

	public class Selected
	{
		private readonly SelectedRowsCollection m_rows;

		internal Selected(UltraGrid grid)
		{
			m_rows = new SelectedRowsCollection(grid);
		}

		public SelectedRowsCollection Rows { get { return m_rows; } }
	}

	public class SelectedRowsCollection : IEnumerable<UltraGridRow>
	{
		private readonly UltraGrid m_grid;

		internal SelectedRowsCollection(UltraGrid grid)
		{
			m_grid = grid;
		}

		public int Count { get { return m_grid.GetSelectedRows().Count; } }

		public IEnumerator<UltraGridRow> GetEnumerator()
		{
			return m_grid.GetSelectedRows().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}

/*
 * Shows one table of the document data in an Infragistics `UltraGrid`. `Bind` must run first: it
 * stores the owner and picks the `DataTable` named by `Alias`. `CreateControl` binds the grid to
 * that table and lets each `WGridColumn` with the same alias set its header. `AdjustColumns` then
 * hides every column and shows and styles only the described ones. `AddRow`, `DelRow` and
 * `GetActiveValue` do nothing once `CreateControl` has made the grid read-only, and `DelRow` and
 * `GetActiveValue` also do nothing before it is created.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;

namespace LanvoNo.SmartBudget.Classes
{
	/// <summary>
	/// Табличная часть документа (grid): грид над таблицей алиаса данных документа. Колонки
	/// описаны элементами gc_* того же алиаса; остальные колонки таблицы скрыты.
	/// </summary>
	public class WGrid : ControlTemplate
	{
		private UltraGrid m_grid;
		/// <summary>
		/// Set in `CreateControl` from both the argument and the field's own `ReadOnly`. It blocks
		/// `AddRow` and `DelRow` as well as grid editing.
		/// </summary>
		private bool m_readOnly;

		public WGrid(DataRow field)
			: base(field)
		{
		}

		/// <summary>
		/// Таблица алиаса в данных документа
		/// </summary>
		public DataTable DataSource { get; private set; }

		internal override void Bind(ControlsCollection owner, DataSet values)
		{
			m_owner = owner;
			// Null when there is no data, `Alias` is empty, or the table is missing. The grid then
			// has no rows.
			DataSource = values != null && !Misc.IsStringEmpty(Alias) && values.Tables.Contains(Alias) ? values.Tables[Alias] : null;
		}

		internal override Control CreateControl(bool readOnly)
		{
			m_readOnly = readOnly || ReadOnly;
			m_grid = new UltraGrid();
			m_grid.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
			m_grid.DisplayLayout.Override.AllowUpdate = m_readOnly ? DefaultableBoolean.False : DefaultableBoolean.True;
			m_grid.DisplayLayout.Override.AllowDelete = m_readOnly ? DefaultableBoolean.False : DefaultableBoolean.True;
			// The data source is set before the columns are bound and adjusted, because
			// `GetColumnByKey` and `AdjustColumns` read the columns of band 0.
			m_grid.DataSource = DataSource;
			ThisControl = m_grid;
			foreach (WGridColumn column in Columns)
				column.BindGrid(m_grid);
			AdjustColumns();
			return m_grid;
		}

		/// <summary>
		/// Колонки (gc_*) этого грида
		/// </summary>
		private List<WGridColumn> Columns
		{
			get
			{
				// Rebuilt on each access by filtering the owner's `AllGridColumns` by alias. The
				// list is empty before `Bind` sets `m_owner`.
				List<WGridColumn> columns = new List<WGridColumn>();
				if (m_owner != null)
					foreach (ControlTemplate control in m_owner.AllGridColumns.Values)
						if (control is WGridColumn && control.Alias == Alias)
							columns.Add((WGridColumn)control);
				return columns;
			}
		}

		private void AdjustColumns()
		{
			if (m_grid.DisplayLayout.Bands.Count == 0)
				return;
			// Everything is hidden first, so table columns that no gc_* element describes stay
			// hidden.
			foreach (UltraGridColumn ultraColumn in m_grid.DisplayLayout.Bands[0].Columns)
				ultraColumn.Hidden = true;
			foreach (WGridColumn column in Columns)
			{
				UltraGridColumn ultraColumn = GetColumnByKey(m_grid, column.FieldData);
				if (ultraColumn == null)
					continue;
				ultraColumn.Hidden = !column.Visible;
				switch (column.AspType)
				{
					case "gc_datetime":
						ultraColumn.Style = ColumnStyle.Date;
						break;
					case "gc_checkbox":
						ultraColumn.Style = ColumnStyle.CheckBox;
						break;
					case "gc_moneybox":
						ultraColumn.Style = ColumnStyle.Double;
						break;
					case "gc_combobox":
						ultraColumn.Style = ColumnStyle.DropDownList;
						if (!Misc.IsStringEmpty(column.DictionaryCode))
						{
							ValueList valueList = new ValueList();
							// `DictionaryCode` holds sections separated by '@', each one "a#b".
							// For "1#Yes", the item's data value is "Yes" and its display text is
							// "1". A section without '#' uses the same text for both.
							foreach (string section in column.DictionaryCode.Split('@'))
							{
								string[] values = section.Split('#');
								valueList.ValueListItems.Add(values.Length > 1 ? values[1] : values[0], values[0]);
							}
							ultraColumn.ValueList = valueList;
						}
						break;
				}
				// Clicking a read-only column selects the row instead of starting an edit.
				if (column.ReadOnly)
					ultraColumn.CellClickAction = CellClickAction.RowSelect;
			}
		}

		/// <summary>
		/// Новая строка табличной части; она становится текущей
		/// </summary>
		public void AddRow()
		{
			// The row goes into the `DataTable` even if the grid does not exist yet. Only the step
			// that makes it active needs the grid.
			if (DataSource == null || m_readOnly)
				return;
			DataRow row = DataSource.NewRow();
			DataSource.Rows.Add(row);
			if (m_grid == null)
				return;
			// Finds the grid row whose `DataRowView` wraps the new `DataRow` by a linear scan, and
			// makes it active.
			foreach (UltraGridRow gridRow in m_grid.Rows)
			{
				DataRowView view = gridRow.ListObject as DataRowView;
				if (view != null && view.Row == row)
					m_grid.ActiveRow = gridRow;
			}
		}

		/// <summary>
		/// Удаление текущей строки табличной части
		/// </summary>
		public void DelRow()
		{
			if (m_grid == null || m_readOnly || m_grid.ActiveRow == null)
				return;
			// `false` suppresses the confirmation prompt. `UpdateData` then commits the change to
			// the bound table.
			m_grid.ActiveRow.Delete(false);
			m_grid.UpdateData();
		}

		/// <summary>
		/// Значение колонки текущей строки (пустая строка, если строки нет)
		/// </summary>
		internal string GetActiveValue(string field)
		{
			if (m_grid == null || m_grid.ActiveRow == null || GetColumnByKey(m_grid, field) == null)
				return "";
			// `UpdateData` commits the pending cell edit first, so the value read includes what
			// the user is still typing.
			m_grid.UpdateData();
			return Convert.ToString(m_grid.ActiveRow.Cells[GetColumnByKey(m_grid, field)].Value);
		}

		/// <summary>
		/// Колонка грида по ключу без учета регистра; null, если ее нет
		/// </summary>
		public static UltraGridColumn GetColumnByKey(UltraGrid grid, string key)
		{
			if (grid == null || grid.DisplayLayout.Bands.Count == 0 || Misc.IsStringEmpty(key))
				return null;
			foreach (UltraGridColumn column in grid.DisplayLayout.Bands[0].Columns)
				if (Misc.IsStringsEqual(column.Key, key))
					return column;
			return null;
		}

		/// <summary>
		/// Колонки грида, которые заполняет справочник колонки control (DictionaryColumnList)
		/// </summary>
		public static List<UltraGridColumn> GetColumnsList(IControl control)
		{
			List<UltraGridColumn> columns = new List<UltraGridColumn>();
			WGridColumn gridColumn = control as WGridColumn;
			if (gridColumn == null || gridColumn.Grid == null || Misc.IsStringEmpty(gridColumn.DictionaryColumnList))
				return columns;
			// `DictionaryColumnList` is comma-separated, and each key is trimmed. For "KBK, NAME"
			// there are two lookups, and keys with no matching column are skipped.
			foreach (string key in gridColumn.DictionaryColumnList.Split(','))
			{
				UltraGridColumn column = GetColumnByKey(gridColumn.Grid, key.Trim());
				if (column != null)
					columns.Add(column);
			}
			return columns;
		}
	}
}

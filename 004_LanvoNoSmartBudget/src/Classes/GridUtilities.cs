/*
 * Marks rows in an UltraGrid and turns marked rows into comma-separated document links. A row
 * counts as marked when its CHECKED cell holds true or matches "1". Grids without that column use
 * the selected rows instead, and the toggle methods then do nothing. Links are read from the
 * column named by the list schema's CloseCode. The class also sets Russian grid texts, greys out
 * rows found by link, and moves marked rows between the tables of two WGrid controls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Infragistics.Win.UltraWinGrid;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Classes
{
	/// <summary>
	/// Отметка строк грида (колонка CHECKED, без нее - выделенные строки) и ссылки документов
	/// отмеченных строк (колонка ссылок - CloseCode схемы списка).
	/// </summary>
	public static class GridUtilities
	{
		internal const string CHECK_COLUMN = "CHECKED";

		/// <summary>
		/// Русские тексты сообщений грида
		/// </summary>
		public static void LocalizeUltraGridStrings()
		{
			Infragistics.Shared.ResourceCustomizer customizer = Infragistics.Win.UltraWinGrid.Resources.Customizer;
			customizer.SetCustomizedString("GroupByBoxDefaultPrompt", "Перетащите сюда заголовок колонки для группировки");
			customizer.SetCustomizedString("DeleteSingleRowPrompt", "Удалить выбранную строку?");
			customizer.SetCustomizedString("DeleteMultipleRowsPrompt", "Удалить выбранные строки ({0})?");
			customizer.SetCustomizedString("DeleteRowsMessageTitle", "Удаление строк");
			customizer.SetCustomizedString("RowFilterDropDownAllItem", "(Все)");
			customizer.SetCustomizedString("RowFilterDropDownBlanksItem", "(Пустые)");
			customizer.SetCustomizedString("RowFilterDropDownNonBlanksItem", "(Непустые)");
			customizer.SetCustomizedString("RowFilterDropDownCustomItem", "(Условие)");
		}

		#region Отметка строк

		private static UltraGridColumn CheckColumn(UltraGrid grid)
		{
			return WGrid.GetColumnByKey(grid, CHECK_COLUMN);
		}

		private static bool IsChecked(UltraGridRow row, UltraGridColumn checkColumn)
		{
			object value = row.Cells[checkColumn].Value;
			// A bool cell is used as is. Any other value, including DBNull, is passed with "1" to
			// Misc.IsStringsEqual.
			return value is bool ? (bool)value : LanvoNo.SmartBudget.WelraLor.Misc.IsStringsEqual(value, "1");
		}

		private static void SetChecked(UltraGridRow row, UltraGridColumn checkColumn, bool value)
		{
			row.Cells[checkColumn].Value = value;
			// Update commits the cell change to the bound data row at once, so the data source
			// sees every toggle.
			row.Update();
		}

		private static IEnumerable<UltraGridRow> DataRows(UltraGrid grid)
		{
			// Only data rows are enumerated, so group-by rows are skipped while the grid is
			// grouped.
			foreach (UltraGridRow row in grid.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
				yield return row;
		}

		/// <summary>
		/// Отмеченные строки грида: с галочкой CHECKED, без такой колонки - выделенные
		/// </summary>
		private static List<UltraGridRow> CheckedRows(UltraGrid grid)
		{
			List<UltraGridRow> rows = new List<UltraGridRow>();
			UltraGridColumn checkColumn = CheckColumn(grid);
			if (checkColumn == null)
			{
				foreach (UltraGridRow row in grid.Selected.Rows)
					rows.Add(row);
				return rows;
			}
			// UpdateData commits a cell still in edit mode, so a checkbox that was just clicked is
			// counted.
			grid.UpdateData();
			foreach (UltraGridRow row in DataRows(grid))
				if (IsChecked(row, checkColumn))
					rows.Add(row);
			return rows;
		}

		public static void UnSelectAll(UltraGrid grid)
		{
			if (grid == null)
				return;
			// Without a CHECKED column the grid selection is left unchanged.
			UltraGridColumn checkColumn = CheckColumn(grid);
			if (checkColumn == null)
				return;
			foreach (UltraGridRow row in DataRows(grid))
				if (IsChecked(row, checkColumn))
					SetChecked(row, checkColumn, false);
		}

		public static void InverseSelection(UltraGrid grid)
		{
			UltraGridColumn checkColumn = CheckColumn(grid);
			if (checkColumn == null)
				return;
			// Every data row is flipped, checked rows to unchecked and the reverse.
			foreach (UltraGridRow row in DataRows(grid))
				SetChecked(row, checkColumn, !IsChecked(row, checkColumn));
		}

		/// <summary>
		/// Отмечает строки между первой и последней отмеченными
		/// </summary>
		public static void CheckBeetweenSelected(UltraGrid grid)
		{
			UltraGridColumn checkColumn = CheckColumn(grid);
			if (checkColumn == null)
				return;
			List<UltraGridRow> rows = CheckedRows(grid);
			// With fewer than two checked rows there is no range, so nothing changes.
			if (rows.Count < 2)
				return;
			int first = int.MaxValue;
			int last = -1;
			foreach (UltraGridRow row in rows)
			{
				first = Math.Min(first, row.Index);
				last = Math.Max(last, row.Index);
			}
			// Example: if rows 2 and 7 are checked, rows 3 to 6 become checked. The end rows are
			// excluded because they are already checked.
			foreach (UltraGridRow row in DataRows(grid))
				if (row.Index > first && row.Index < last && !IsChecked(row, checkColumn))
					SetChecked(row, checkColumn, true);
		}

		#endregion

		#region Ссылки документов

		private static string GetLink(DocumentList list, UltraGrid grid, UltraGridRow row)
		{
			// If the CloseCode column is missing from the grid, every row gives null and is later
			// skipped.
			UltraGridColumn column = WGrid.GetColumnByKey(grid, list.Schema.CloseCode);
			return column == null ? null : Convert.ToString(row.Cells[column].Value);
		}

		private static string JoinLinks(DocumentList list, UltraGrid grid, IEnumerable<UltraGridRow> rows)
		{
			List<string> links = new List<string>();
			foreach (UltraGridRow row in rows)
			{
				string link = GetLink(list, grid, row);
				// Empty links are dropped and the rest are trimmed. For cells " 12", "" and "15"
				// the result is "12,15".
				if (!LanvoNo.SmartBudget.WelraLor.Misc.IsStringEmpty(link))
					links.Add(link.Trim());
			}
			return String.Join(",", links.ToArray());
		}

		/// <summary>
		/// Ссылки всех строк списка через запятую
		/// </summary>
		public static object GetAllLinks(DocumentList list, UltraGrid grid)
		{
			if (list == null || grid == null)
				return null;
			// All data rows are used here, checked or not.
			return JoinLinks(list, grid, DataRows(grid));
		}

		/// <summary>
		/// Ссылки отмеченных строк списка через запятую
		/// </summary>
		public static object GetSelectedLinks(DocumentList list, UltraGrid grid)
		{
			if (list == null || grid == null)
				return null;
			return JoinLinks(list, grid, CheckedRows(grid));
		}

		/// <summary>
		/// Ссылка текущей строки списка (null без текущей строки)
		/// </summary>
		public static object GetActiveLink(DocumentList list, UltraGrid grid)
		{
			if (list == null || grid == null || grid.ActiveRow == null)
				return null;
			// The active row is used even if it is not checked.
			return GetLink(list, grid, grid.ActiveRow);
		}

		/// <summary>
		/// Строки грида, значения колонки linkColumn которых есть в links
		/// </summary>
		public static UltraGridRow[] GetRowsByLinks(UltraGrid grid, string linkColumn, string[] links)
		{
			List<UltraGridRow> rows = new List<UltraGridRow>();
			UltraGridColumn column = WGrid.GetColumnByKey(grid, linkColumn);
			if (column == null || links == null)
				return rows.ToArray();
			// Both the requested links and the cell values are trimmed before the exact,
			// case-sensitive match.
			List<string> linkList = new List<string>();
			foreach (string link in links)
				linkList.Add(link.Trim());
			foreach (UltraGridRow row in DataRows(grid))
				if (linkList.Contains(Convert.ToString(row.Cells[column].Value).Trim()))
					rows.Add(row);
			return rows.ToArray();
		}

		/// <summary>
		/// Строки документов, с которыми идет операция, показываются серыми
		/// </summary>
		public static void BlockRowsByLinks(UltraGrid grid, string linkColumn, string[] links)
		{
			// Only the text color of each cell changes; nothing else about the row is touched.
			foreach (UltraGridRow row in GetRowsByLinks(grid, linkColumn, links))
				foreach (UltraGridCell cell in row.Cells)
					cell.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;
		}

		#endregion

		/// <summary>
		/// Перенос отмеченных (или текущей) строк табличной части source в destination: колонки с
		/// одинаковыми именами копируются, строка из source удаляется.
		/// </summary>
		public static void MoveCandidates(WGrid source, WGrid destination)
		{
			UltraGrid grid = source.ThisControl as UltraGrid;
			if (grid == null || source.DataSource == null || destination.DataSource == null)
				return;
			List<UltraGridRow> rows = CheckedRows(grid);
			// With nothing checked or selected, the active row is moved. With neither, nothing is
			// moved.
			if (rows.Count == 0 && grid.ActiveRow != null)
				rows.Add(grid.ActiveRow);
			// The DataRows are collected first so that deleting them below does not disturb the
			// grid rows still being read.
			List<DataRow> moved = new List<DataRow>();
			foreach (UltraGridRow row in rows)
			{
				DataRowView view = row.ListObject as DataRowView;
				if (view != null)
					moved.Add(view.Row);
			}
			foreach (DataRow row in moved)
			{
				DataRow newRow = destination.DataSource.NewRow();
				// Only columns present in both tables are copied. CHECKED is skipped in any case,
				// so moved rows take the destination's default for it.
				foreach (DataColumn column in source.DataSource.Columns)
					if (destination.DataSource.Columns.Contains(column.ColumnName) && !column.ColumnName.Equals(CHECK_COLUMN, StringComparison.InvariantCultureIgnoreCase))
						newRow[column.ColumnName] = row[column];
				destination.DataSource.Rows.Add(newRow);
				// DataRow.Delete removes a row that was added and never accepted. Other rows are
				// only marked Deleted until AcceptChanges is called.
				row.Delete();
			}
			ClientLogger.Debug(String.Format("Перенесено строк: {0} из {1} в {2}", moved.Count, source.ObjCode, destination.ObjCode));
		}
	}
}

/*
 * Edits one of three parameter lists in a single grid, chosen by the mode at Load: sort rows,
 * total rows or search conditions. Load builds the grid from m_params, and OK reads it back. For
 * sort and totals, OK builds a new list that replaces m_params, so the caller must read
 * OperParams. For search, the caller's arrays are written in place. Each sort and total row keeps
 * its column number in the grid row Tag. FormClosing clears the pressed-button element when a
 * search closes without OK.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Вспомогательное окно справочных настроек: сортировка, итоги и поиск.
	/// Сортировка и итоги - строки {порядок, заголовок, номер видимой колонки}; порядок "empty", "up", "down"
	/// (для итогов "empty" или "sum"). Поиск - управляющая строка {кнопка, направление, продолжение,
	/// точность/регистр, "1" - можно отмечать найденное}, затем {заголовок, ключ, операция, значение}.
	/// Нажатая кнопка поиска записывается в элемент [0][0] ("searchButton", "selectButton" или "").
	/// </summary>
	public partial class FormDocumentSettingsReferUtils : Form
	{
		/// <summary>
		/// m_sortOrders and m_sortNames are parallel: index i pairs a stored code with its display
		/// text. An unknown code gives IndexOf = -1, which Math.Max turns into index 0.
		/// </summary>
		private static readonly string[] m_sortOrders = new string[] { "empty", "up", "down" };
		private static readonly string[] m_sortNames = new string[] { "Нет", "По возрастанию", "По убыванию" };
		/// <summary>
		/// These are parallel in the same way as the sort arrays; index 0 is the empty condition.
		/// </summary>
		private static readonly string[] m_searchOps = new string[] { "", "=", "<>" };
		private static readonly string[] m_searchOpNames = new string[] { "", "Равно", "Не равно" };

		private ReferFormMode m_mode;
		/// <summary>
		/// For Sort and Total this list is replaced on OK; for Search the caller's list is edited
		/// in place.
		/// </summary>
		private List<string[]> m_params;
		/// <summary>
		/// May be null; BuildTotalGrid then shows zero sums and counts.
		/// </summary>
		private List<string[]> m_gridRows;
		/// <summary>
		/// Set in BuildSearchGrid from control element 4 and read by WriteSearchParams.
		/// </summary>
		private bool m_referSearch;

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="mode">Режим окна</param>
		/// <param name="operParams">Параметры режима</param>
		/// <param name="gridRows">Значения видимых колонок справочника (для итогов)</param>
		public FormDocumentSettingsReferUtils(ReferFormMode mode, List<string[]> operParams, List<string[]> gridRows)
		{
			// Only stores the arguments; the grid is built in the Load handler.
			InitializeComponent();
			m_mode = mode;
			m_params = operParams;
			m_gridRows = gridRows;
		}

		/// <summary>
		/// Параметры после закрытия окна
		/// </summary>
		public List<string[]> OperParams
		{
			// After Cancel in Sort or Total mode this is still the list passed in.
			get { return m_params; }
		}

		private void FormDocumentSettingsReferUtils_Load(object sender, EventArgs e)
		{
			// Any other mode leaves the grid without columns.
			switch (m_mode)
			{
				case ReferFormMode.Sort:
					Text = "Сортировка";
					BuildSortGrid();
					break;
				case ReferFormMode.Total:
					Text = "Итоги";
					BuildTotalGrid();
					break;
				case ReferFormMode.Search:
					Text = "Поиск";
					BuildSearchGrid();
					break;
			}
		}

		#region Сортировка

		private void BuildSortGrid()
		{
			upButton.Visible = true;
			downButton.Visible = true;
			paramsGrid.Columns.Add("caption", "Поле");
			paramsGrid.Columns[0].ReadOnly = true;
			DataGridViewComboBoxColumn order = new DataGridViewComboBoxColumn();
			order.Name = "order";
			order.HeaderText = "Сортировка";
			order.Items.AddRange(m_sortNames);
			paramsGrid.Columns.Add(order);
			foreach (string[] row in m_params)
			{
				// Example: code "down" gives index 2, shown as "По убыванию". An unknown code
				// shows "Нет". The Tag keeps row[2] with the row when it is moved.
				int index = paramsGrid.Rows.Add(row[1], m_sortNames[Math.Max(0, Array.IndexOf(m_sortOrders, row[0]))]);
				paramsGrid.Rows[index].Tag = row[2];
			}
		}

		/// <summary>
		/// Перемещает текущую строку несвязанного грида на step позиций (порядок строк - приоритет).
		/// </summary>
		internal static void MoveRow(DataGridView grid, int step)
		{
			// Both the top and the bottom edges are no-ops. Example: with 3 rows, current index 2
			// and step 1, other is 3, which is not less than Count, so nothing moves.
			if (grid.CurrentRow == null)
			{
				return;
			}
			int index = grid.CurrentRow.Index;
			int other = index + step;
			if (other < 0 || other >= grid.Rows.Count)
			{
				return;
			}
			DataGridViewRow row = grid.Rows[index];
			grid.Rows.RemoveAt(index);
			grid.Rows.Insert(other, row);
			// Keeping the moved row current lets repeated clicks keep moving the same row.
			grid.CurrentCell = grid.Rows[other].Cells[0];
		}

		private void upButton_Click(object sender, EventArgs e)
		{
			MoveRow(paramsGrid, -1);
		}

		private void downButton_Click(object sender, EventArgs e)
		{
			MoveRow(paramsGrid, 1);
		}

		/// <summary>
		/// Порядок строк задает приоритет сортировки.
		/// </summary>
		private List<string[]> ReadSortGrid()
		{
			List<string[]> result = new List<string[]>();
			foreach (DataGridViewRow row in paramsGrid.Rows)
			{
				// A null cell value makes IndexOf return -1, which is written as "empty".
				int order = Array.IndexOf(m_sortNames, row.Cells["order"].Value as string);
				result.Add(new string[] { m_sortOrders[Math.Max(0, order)], row.Cells["caption"].Value.ToString(), row.Tag.ToString() });
			}
			return result;
		}

		#endregion

		#region Итоги

		private void BuildTotalGrid()
		{
			// The checkbox column is first, so Rows.Add takes values in the order bool, caption,
			// total, count.
			paramsGrid.Columns.Add(new DataGridViewCheckBoxColumn());
			paramsGrid.Columns[0].Name = "sum";
			paramsGrid.Columns[0].HeaderText = "Итог";
			paramsGrid.Columns.Add("caption", "Поле");
			paramsGrid.Columns.Add("total", "Сумма");
			paramsGrid.Columns.Add("count", "Заполнено");
			for (int i = 1; i < paramsGrid.Columns.Count; i++)
			{
				paramsGrid.Columns[i].ReadOnly = true;
			}
			foreach (string[] row in m_params)
			{
				// row[2] must be an integer column index; int.Parse throws otherwise.
				int column = int.Parse(row[2]);
				decimal sum = 0;
				int filled = 0;
				bool numeric = true;
				if (m_gridRows != null)
				{
					foreach (string[] values in m_gridRows)
					{
						// A row shorter than the column index counts as an empty value.
						string value = column < values.Length ? values[column] : null;
						// Example: the values "1,5", "true", "", "abc" give filled = 3 and sum =
						// 2.5, but numeric becomes false, so the total cell is blank.
						if (string.IsNullOrEmpty(value) || value == "false")
						{
							continue;
						}
						filled++;
						decimal number;
						if (value == "true")
						{
							sum += 1;
						}
						else if (decimal.TryParse(value.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out number))
						{
							sum += number;
						}
						else
						{
							numeric = false;
						}
					}
				}
				// A row whose code is "sum" starts checked. The sum is shown in the current
				// culture.
				int index = paramsGrid.Rows.Add(row[0] == "sum", row[1], numeric ? sum.ToString(CultureInfo.CurrentCulture) : "", filled);
				paramsGrid.Rows[index].Tag = row[2];
			}
		}

		private List<string[]> ReadTotalGrid()
		{
			List<string[]> result = new List<string[]>();
			foreach (DataGridViewRow row in paramsGrid.Rows)
			{
				// Convert.ToBoolean turns a null cell into false.
				bool sum = Convert.ToBoolean(row.Cells["sum"].Value);
				result.Add(new string[] { sum ? "sum" : "empty", row.Cells["caption"].Value.ToString(), row.Tag.ToString() });
			}
			return result;
		}

		#endregion

		#region Поиск

		private void BuildSearchGrid()
		{
			// Row 0 is the control row and needs at least 4 elements; element 4 is optional.
			string[] control = m_params[0];
			bool referMode = control.Length > 4 && control[4] == "1";
			m_referSearch = referMode;
			searchPanel.Visible = true;
			selectButton.Visible = referMode;
			okButton.Text = "Найти";
			if (referMode)
			{
				directionCheck.Text = "Искать вверх";
				continueCheck.Text = "С текущей записи";
				matchCheck.Text = "Полное совпадение";
			}
			else
			{
				directionCheck.Text = "Только вниз";
				continueCheck.Text = "С текущего элемента";
				matchCheck.Text = "Без учета регистра";
			}
			// A flag is on when it is non-empty and not "0".
			directionCheck.Checked = !string.IsNullOrEmpty(control[1]) && control[1] != "0";
			continueCheck.Checked = !string.IsNullOrEmpty(control[2]) && control[2] != "0";
			matchCheck.Checked = !string.IsNullOrEmpty(control[3]) && control[3] != "0";

			paramsGrid.Columns.Add("caption", "Поле");
			paramsGrid.Columns[0].ReadOnly = true;
			DataGridViewComboBoxColumn op = new DataGridViewComboBoxColumn();
			op.Name = "op";
			op.HeaderText = "Условие";
			op.Items.AddRange(m_searchOpNames);
			paramsGrid.Columns.Add(op);
			paramsGrid.Columns.Add("value", "Значение");
			// Condition rows start at index 1, so grid row i-1 matches m_params[i]. row[1] is not
			// shown and is left unchanged.
			for (int i = 1; i < m_params.Count; i++)
			{
				string[] row = m_params[i];
				paramsGrid.Rows.Add(row[0], m_searchOpNames[Math.Max(0, Array.IndexOf(m_searchOps, row[2]))], row[3]);
			}
		}

		/// <summary>
		/// Записывает условия и нажатую кнопку в переданный список (вызывающий читает его же).
		/// </summary>
		private void WriteSearchParams(string button)
		{
			// Commits a pending cell edit so the values read below are current.
			paramsGrid.EndEdit();
			string[] control = m_params[0];
			control[0] = button;
			// Flags are written back as "1" or "", never as "0".
			control[1] = directionCheck.Checked ? "1" : "";
			control[2] = continueCheck.Checked ? "1" : "";
			control[3] = matchCheck.Checked ? "1" : "";
			for (int i = 1; i < m_params.Count; i++)
			{
				// This relies on the grid keeping the order of m_params; the up and down buttons
				// stay hidden in search mode.
				DataGridViewRow row = paramsGrid.Rows[i - 1];
				string value = row.Cells["value"].Value == null ? "" : row.Cells["value"].Value.ToString();
				int op = Array.IndexOf(m_searchOpNames, row.Cells["op"].Value as string);
				// В справочнике введенное значение без условия ищется на равенство (поиск требует условия).
				if (op <= 0 && value != "" && m_referSearch)
				{
					op = 1;
				}
				// Outside refer mode a blank condition is stored as "".
				m_params[i][2] = m_searchOps[Math.Max(0, op)];
				m_params[i][3] = value;
			}
		}

		private void selectButton_Click(object sender, EventArgs e)
		{
			// Closing with OK keeps "selectButton" in element [0][0], because FormClosing clears
			// it only when the result is not OK.
			WriteSearchParams("selectButton");
			DialogResult = DialogResult.OK;
		}

		#endregion

		private void okButton_Click(object sender, EventArgs e)
		{
			// Commits a pending edit before the sort or total grid is read.
			paramsGrid.EndEdit();
			switch (m_mode)
			{
				case ReferFormMode.Sort:
					m_params = ReadSortGrid();
					break;
				case ReferFormMode.Total:
					m_params = ReadTotalGrid();
					break;
				case ReferFormMode.Search:
					WriteSearchParams("searchButton");
					break;
			}
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Закрытие поиска без кнопки поиска сбрасывает нажатую кнопку.
		/// </summary>
		private void FormDocumentSettingsReferUtils_FormClosing(object sender, FormClosingEventArgs e)
		{
			// On Cancel or the close box, only [0][0] changes; the conditions and flags stay as
			// they were passed in.
			if (m_mode == ReferFormMode.Search && DialogResult != DialogResult.OK)
			{
				m_params[0][0] = "";
			}
		}
	}
}

using System;
using System.Data;
using System.Windows.Forms;

namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Настройка группировки отчета: порядок строк таблицы группировки и их значения.
	/// Результат - таблица "groupTable1" в DsGroup (копия исходной, исходная не меняется).
	/// </summary>
	public partial class FormGroup : Form
	{
		private DataSet m_dsGroup;

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="groupTable">Таблица группировки отчета</param>
		public FormGroup(DataTable groupTable)
		{
			InitializeComponent();
			m_dsGroup = new DataSet("Group");
			DataTable table = groupTable.Copy();
			table.TableName = "groupTable1";
			m_dsGroup.Tables.Add(table);
			groupGrid.DataSource = table;
		}

		/// <summary>
		/// Набор с таблицей группировки "groupTable1"
		/// </summary>
		public DataSet DsGroup
		{
			get { return m_dsGroup; }
		}

		private void FormGroup_Load(object sender, EventArgs e)
		{
			// Служебная колонка ссылки на группу не показывается.
			if (groupGrid.Columns.Contains("link_up"))
			{
				groupGrid.Columns["link_up"].Visible = false;
			}
		}

		private void upButton_Click(object sender, EventArgs e)
		{
			MoveRow(-1);
		}

		private void downButton_Click(object sender, EventArgs e)
		{
			MoveRow(1);
		}

		/// <summary>
		/// Меняет местами текущую строку с соседней; ссылка на группу (link_up) остается на своей позиции.
		/// </summary>
		private void MoveRow(int step)
		{
			if (groupGrid.CurrentRow == null)
			{
				return;
			}
			groupGrid.EndEdit();
			DataTable table = m_dsGroup.Tables["groupTable1"];
			int index = groupGrid.CurrentRow.Index;
			int other = index + step;
			if (other < 0 || other >= table.Rows.Count)
			{
				return;
			}
			foreach (DataColumn col in table.Columns)
			{
				if (col.ColumnName == "link_up")
				{
					continue;
				}
				object value = table.Rows[index][col];
				table.Rows[index][col] = table.Rows[other][col];
				table.Rows[other][col] = value;
			}
			groupGrid.CurrentCell = groupGrid.Rows[other].Cells[groupGrid.CurrentCell.ColumnIndex];
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			groupGrid.EndEdit();
			m_dsGroup.Tables["groupTable1"].AcceptChanges();
			DialogResult = DialogResult.OK;
		}
	}
}

using System.Data;
using System.Windows.Forms;

namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Отладочный просмотр таблиц набора данных (Ctrl+D в списке документов и в бюджетной классификации).
	/// </summary>
	public partial class FormDebug : Form
	{
		private DataSet m_data;

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="data">Просматриваемые данные</param>
		public FormDebug(DataSet data)
		{
			InitializeComponent();
			m_data = data;
		}

		private void FormDebug_Load(object sender, System.EventArgs e)
		{
			tablesCombo.Items.Clear();
			if (m_data == null)
			{
				return;
			}
			foreach (DataTable table in m_data.Tables)
			{
				tablesCombo.Items.Add(table.TableName);
			}
			if (tablesCombo.Items.Count > 0)
			{
				tablesCombo.SelectedIndex = 0;
			}
		}

		private void tablesCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			DataTable table = m_data.Tables[tablesCombo.SelectedIndex];
			dataGrid.DataSource = table;
			rowsLabel.Text = string.Format("Строк: {0}", table.Rows.Count);
		}
	}
}

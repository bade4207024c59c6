using System;
using System.Windows.Forms;

namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Выбор уровня дерева отчета, куда переместить или скопировать элемент. Вызывающий заполняет
	/// списки lbLevels (тексты уровней) и lbLevelsKeys (их ключи, параллельно).
	/// </summary>
	public partial class FormMoveNodeQuery : Form
	{
		private string m_returnKey = "";

		/// <summary>
		/// Конструктор
		/// </summary>
		public FormMoveNodeQuery()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Ключ выбранного уровня; пустая строка - отказ.
		/// </summary>
		public string returnKey
		{
			get { return m_returnKey; }
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			if (lbLevels.SelectedIndex < 0)
			{
				MessageBox.Show("Выберите уровень", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			m_returnKey = lbLevelsKeys.Items[lbLevels.SelectedIndex].ToString();
			DialogResult = DialogResult.OK;
		}

		private void lbLevels_DoubleClick(object sender, EventArgs e)
		{
			okButton_Click(sender, e);
		}
	}
}

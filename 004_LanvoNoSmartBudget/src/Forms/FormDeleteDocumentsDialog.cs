using System;
using System.Windows.Forms;

namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Выбор способа удаления, когда среди отмеченных есть и локальные, и серверные документы.
	/// Отмена или закрытие окна - DeleteDocumentsAction.None.
	/// </summary>
	public partial class FormDeleteDocumentsDialog : Form
	{
		private DeleteDocumentsAction m_deleteAction = DeleteDocumentsAction.None;

		/// <summary>
		/// Конструктор
		/// </summary>
		public FormDeleteDocumentsDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Выбранный способ удаления
		/// </summary>
		public DeleteDocumentsAction DeleteAction
		{
			get { return m_deleteAction; }
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			if (localRadio.Checked)
			{
				m_deleteAction = DeleteDocumentsAction.LocalOnly;
			}
			else if (serverRadio.Checked)
			{
				m_deleteAction = DeleteDocumentsAction.ServerOnly;
			}
			else
			{
				m_deleteAction = DeleteDocumentsAction.All;
			}
			DialogResult = DialogResult.OK;
		}
	}
}

/*
 * Shows the login dialog modally and, only when it returns OK, opens the main form as the
 * context's MainForm.
 */
using System.Windows.Forms;

namespace LanvoNo.SmartBudget.Forms
{
	class MyApplicationContext : ApplicationContext
	{
		public MyApplicationContext()
		{
			//Начало приложения
			FormLogin login = new FormLogin();

			login.ShowDialog();

			if (login.DialogResult == DialogResult.OK)
			{
				MainForm = new FormMain();
				MainForm.Show();
			}
		}
	}
}

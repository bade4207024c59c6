/*
 * Plugin called by the host that has OperationTree change the operation for the given rows of a
 * document. It shows an error box when that call returns false, and it always returns null.
 */
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;
using LanvoNo.SmartBudget.Plugin;
using System.Windows.Forms;
using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.Classes;

namespace LanvoNo.SmartBudget.Plugins
{
	[CallParameters("DOCUMENT, ARGS")]
	public class OperationTreeChange : IPluginInterface
	{
		#region IPluginInterface Members

		public object Execute(object[] callParameters)
		{
			if (callParameters == null || callParameters.Length != 2 || callParameters[0] == null)
			{
				MessageBox.Show("Неверные параметры вызова модуля.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}

			// Only index 0 is checked for null. A non-Document object there, or an ARGS value that
			// is not a string array, reaches ChangeOperation as null.
			Document document = callParameters[0] as Document;
			string[] rows = callParameters[1] as string[];
			if (!OperationTree.ChangeOperation(document, rows))
			{
				MessageBox.Show("Ошибка изменения операции", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return null;
		}

		#endregion
	}
}

/*
 * Looks up the operation number for the selected rows of a document through
 * OperationTree.GetOperationNum and opens FormOperationTree for it as a modal dialog. An empty
 * string and null from the lookup are handled apart. An empty string means the row has no
 * operation and raises a warning, while null is reported as bad call data.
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
	public class ViewOperationTree : IPluginInterface
	{
		#region IPluginInterface Members

		public object Execute(object[] callParameters)
		{
			if (callParameters == null || callParameters.Length != 2 || callParameters[0] == null)
			{
				MessageBox.Show("Неверные параметры вызова модуля.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);			
				ClientLogger.Error("Неверные параметры вызова модуля ViewOperationTree");
				return null;
			}

			// A non-Document object at index 0 or an ARGS value that is not a string array becomes
			// null here and is passed to the lookup as is.
			Document document = callParameters[0] as Document;
			string[] rows = callParameters[1] as string[];
			string strOperationNum = OperationTree.GetOperationNum(document, rows);
			
			// The empty-string case is only a warning and is logged at debug level, not as an
			// error.
			if( strOperationNum == "")
			{
				ClientLogger.Debug("Операция по выбранной строке отсутствует");
				MessageBox.Show("Операция по выбранной строке отсутствует", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return null;
			}

			// A null number is logged as an error and shown as bad call data.
			if( strOperationNum == null)
			{
				ClientLogger.Error("Операция по выбранной строке отсутствует");	
				MessageBox.Show("Некорректные данные вызова модуля.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);			
				return null;
			}

			FormOperationTree dlg = new FormOperationTree(strOperationNum);
			dlg.ShowDialog();
			return null;
		}

		#endregion
	}
}

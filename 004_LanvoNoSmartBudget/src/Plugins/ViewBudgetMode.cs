/*
 * Opens FormBudgetMode for a document with a column name and a report type built from up to three
 * ARGS strings. Execute checks the parameters, treats a null ARGS as empty and rejects more than
 * three items. It then picks the column and report type by the number of items. The form is shown
 * as a modal dialog, and null is always returned.
 */
using System;

using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;
using LanvoNo.SmartBudget.Plugin;
using System.Windows.Forms;
using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.Classes;

namespace LanvoNo.SmartBudget.Plugins
{
	[CallParameters("DOCUMENT, ARGS")]
	public class ViewBudgetMode : IPluginInterface
	{
		#region IPluginInterface Members

		public object Execute(object[] callParameters)
		{
			ClientLogger.Debug("Вызов плагин счета бюджета");

			if (callParameters == null || callParameters.Length != 2 || callParameters[0] == null)
			{
				ClientLogger.Error("Неверные параметры вызова плагина");
				MessageBox.Show("Неверные параметры вызова модуля.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}

			string[] strArgs = callParameters[1] as string[];
						
			if (strArgs == null)
			{
				strArgs = new string[0];
			}

			// With a null or empty ARGS, the switch below matches no case, so the column and
			// report type stay empty strings.
			if (strArgs.Length > 3)
			{
				ClientLogger.Error("Количество параметров вызова плагина в ARGS неверно == " + strArgs.Length);
				MessageBox.Show("Неверные парметры вызова модуля.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}

			Document document = callParameters[0] as Document;

			if (document == null)
			{
				ClientLogger.Error(@"Параметр вызова плагина [document], равен null");
				MessageBox.Show("Неверные парметры вызова", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}

			string strColumn;
			string strRepType;

			strColumn = "";
			strRepType = "";
			string[] stArr;
			int iRepType;
			switch (strArgs.Length)
			{
				case 1: 
					// The column name uses the second '_'-separated part of the schema code.
					// Example: code A_B with ARGS {"SUM"} gives COLUMN_DOC_B_SUM and report type
					// "1".
					stArr = document.Schema.ObjectProperties.Code.Split('_');					
					strColumn = string.Format(@"COLUMN_DOC_{0}_{1}", stArr[1], strArgs[0]);
					strRepType = "1";
					break;
					
				case 2:
					// With two items, an integer second item is the report type: {"SUM","2"} gives
					// COLUMN_DOC_B_SUM and type "2". Otherwise {"SUM","PLAN"} gives column PLAN,
					// type "1", and the first item is ignored.
					if (int.TryParse(strArgs[1], out iRepType))
					{
						stArr = document.Schema.ObjectProperties.Code.Split('_');
						strColumn = string.Format(@"COLUMN_DOC_{0}_{1}", stArr[1], strArgs[0]);
						strRepType = strArgs[1];
					}
					else
					{
						strColumn = strArgs[1];
						strRepType = "1";
					}
					break;
				case 3:
					// With three items, the first is ignored. The column is taken as written from
					// the third item, and the report type from the second item without parsing.
					strColumn = strArgs[2];
					strRepType = strArgs[1];
					break;
 			}
			
			FormBudgetMode frm = new FormBudgetMode(document, strColumn, strRepType);
            frm.ShowDialog();	
			return null;
		}

		#endregion
	}
}

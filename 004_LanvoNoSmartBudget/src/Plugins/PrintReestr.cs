/*
 * Opens the print form for the selected documents. Execute merges the single link and the
 * comma-separated link list through Utils.EvalLinks and drops negative links. It warns when the
 * schema reports local documents among the remaining links, then shows FormPrint without blocking.
 * Every path returns null.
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
	[CallParameters("LINK, LINKS, DOC_SCHEMA")]
	public class PrintReestr : IPluginInterface
	{
		#region IPluginInterface Members

		public object Execute(object[] callParameters)
		{
			if (callParameters == null || callParameters.Length != 3)
			{
				MessageBox.Show("Неверные параметры вызова модуля.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}

			string strLink = callParameters[0] as string;
			
			//строка ссылок на выбранные документы
			string strLinks = callParameters[1] as string;
			//массив ссылок на выбранные документы
			string[] arrStrLinks = null;
			if (strLinks != null)
			{
				// Split(',') keeps empty entries, so "12,,15" gives three items, one of them
				// empty.
				arrStrLinks = strLinks.Split(',');
			}

			string[] links = Utils.EvalLinks(arrStrLinks, strLink);

			if (links == null || links.Length == 0) 
			{
				MessageBox.Show("Выберите документы для печати.", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return null;
			}

			// Negative links are removed here rather than rejected. If nothing is left, the user
			// is told to save the documents to the server first.
			links = Utils.FilterNegativeLinks(links);
			if (links == null || links.Length == 0)
			{
				MessageBox.Show("Предварительно сохраните документы на сервер.", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return null;
			}

			DocumentSchema schema = callParameters[2] as DocumentSchema;
			//выбраны локальные документы
			if (Utils.HasLocalDocuments(schema, links))
			{
				// Printing goes on only after an explicit Yes.
				if (MessageBox.Show("Документы не сохраненные на сервер напечатаны не будут.\r\nПродолжить?", "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
				{
					return null;
				}
			}

			FormPrint dlg = new FormPrint(links);
			// Show is used, not ShowDialog, so Execute returns while the print form stays open.
			dlg.Show();
			return null;
		}

		#endregion
	}
}

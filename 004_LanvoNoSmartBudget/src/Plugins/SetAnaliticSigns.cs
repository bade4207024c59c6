/*
 * Opens FormAnalitics for the selected documents, passing the code from the CODE parameter. When
 * that form closes with Yes, the parent document list is reloaded from the server. Unlike the run,
 * reset and undo plugins, an empty selection is rejected here, not widened to all documents.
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
	[CallParameters("LINK, LINKS, FORM, CODE")]
	public class SetAnaliticSigns : IPluginInterface
	{
		#region IPluginInterface Members

		public object Execute(object[] callParameters)
		{
			if (callParameters == null || callParameters.Length != 4)
			{
				MessageBox.Show("Неверные параметры вызова модуля.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}

			string strLinks = callParameters[1] as string;
			
			string[] arrStrLinks = null;
			if (!Misc.IsStringEmpty(strLinks))
			{
				arrStrLinks = strLinks.Split(',');
			}

			string strLink = callParameters[0] as string;

			string[] links = Utils.EvalLinks(arrStrLinks, strLink);

			// Both null and an empty array count as no selection.
			if( links == null || links.Length == 0)
			{
				MessageBox.Show("Выберите документы", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return null;
			}

			if( Utils.HasNegativeLinks(links))
			{
				MessageBox.Show("Предварительно сохраните локальные документы на сервер", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);				
				return null;
			}

			// strCode is null when CODE is missing or not a string. It is passed to the form
			// unchanged.
			string strCode = callParameters[3] as string;
			FormAnalitics dlg = new FormAnalitics(strCode, links);
			// Only DialogResult.Yes triggers the refresh. Any other result leaves the list as it
			// is, and FORM is then never checked.
			if (dlg.ShowDialog() == DialogResult.Yes)
			{
				FormDocumentList parent = callParameters[2] as FormDocumentList;

				if (parent == null)
				{
					MessageBox.Show("Ошибка обновления списка документов", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return null;
				}

				parent.LoadDocumentListFromServer();
			}
			return null;
		}

		#endregion
	}
}

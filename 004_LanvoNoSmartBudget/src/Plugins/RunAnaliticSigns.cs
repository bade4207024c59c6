/*
 * Sets analytic signs on the server for the selected documents, or for every document in the list
 * when nothing is selected. Execute builds the links from LINK and LINKS and refuses negative
 * links. After the user confirms, it calls AnaliticSigns.RunSigns with false and, on success,
 * reloads the parent FormDocumentList from the server. The server call runs before FORM is
 * checked, so a missing form only blocks the refresh.
 */
using System;

using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;
using LanvoNo.SmartBudget.Plugin;
using System.Windows.Forms;
using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.Classes;

using KSCommon.Services;

namespace LanvoNo.SmartBudget.Plugins
{
	[CallParameters("LINK, LINKS, FORM, DOC_LIST")]
	public class RunAnaliticSigns : IPluginInterface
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
			// The emptiness check keeps an empty LINKS from being split, so arrStrLinks stays null
			// and EvalLinks gets only the single link.
			if (!Misc.IsStringEmpty(strLinks))
			{
				arrStrLinks = strLinks.Split(',');
			}

			string strLink = callParameters[0] as string;

			string[] links = Utils.EvalLinks(arrStrLinks, strLink);

			if (Utils.HasNegativeLinks(links))
			{
				MessageBox.Show("Предварительно сохраните локальные документы на сервер", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return null;
			}

			// Only a null result selects the all-documents branch. An empty array goes to the
			// other branch and is sent to the server once the user confirms.
			if (links == null)
			{
				if (MessageBox.Show("Документы не выбраны. Проставить аналитические признаки для всех документов", "Ошибка", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
				{
					return null;
				}

				DocumentList dl = callParameters[3] as DocumentList;

				if (dl == null)
				{
					ClientLogger.Error("Параметр вызов плагина [DOC_LIST] равен null");
					MessageBox.Show("Неверные параметры вызова модуля.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return null;
				}

				// GetAllLinks returns an object. The as-cast turns any result that is not a string
				// into null, and the empty check below then stops the plugin.
				string strLinksAll = GridUtilities.GetAllLinks(dl, dl.Grid) as string;

				if (Misc.IsStringEmpty(strLinksAll))
				{
					MessageBox.Show("Нет документов для выбора", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return null;
				}

				// The list's own comma-separated links replace the empty selection, so every
				// listed document is processed.
				links = strLinksAll.Split(',');
			}
			else
			{
				if (MessageBox.Show("Проставить аналитические признаки для выбранных документов", "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
				{
					return null;
				}
			}			
			
			// The false flag sets the signs. UndoAnaliticSigns calls the same method with true.
			ServerResult res=AnaliticSigns.RunSigns(links, false);

			// When ShowErrMsg returns true, the method stops here, so the success message and the
			// refresh are skipped.
			if (Utils.ShowErrMsg(res, "Ошибка простановки аналитических признаков. "))
			{
				return null;
			}

			MessageBox.Show("Простановка аналитических признаков прошла успешно!", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);

			FormDocumentList parent = callParameters[2] as FormDocumentList;

			if (parent == null)
			{
				MessageBox.Show("Ошибка обновления списка документов", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}

			// Reloads the list from the server so the grid shows the new signs.
			parent.LoadDocumentListFromServer();			
			
			return null;
		}

		#endregion
	}
}

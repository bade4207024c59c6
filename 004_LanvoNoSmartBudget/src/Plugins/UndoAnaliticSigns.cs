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
	/// <summary>
	/// Same flow as RunAnaliticSigns, but it undoes the last analytic tag instead of applying one.
	/// </summary>
	[CallParameters("LINK, LINKS, FORM, DOC_LIST")]
	public class UndoAnaliticSigns : IPluginInterface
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

			// HasNegativeLinks is called before the null check and must accept a null links array.
			if (Utils.HasNegativeLinks(links))
			{
				MessageBox.Show("Предварительно сохраните локальные документы на сервер", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return null;
			}

			// A null selection means no documents were chosen, so the command offers to act on
			// every document in the list.
			if (links == null)
			{
				if (MessageBox.Show("Документы не выбраны. Откатить последний аналитический признак для всех документов?", "Ошибка", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
				{
					return null;
				}

				DocumentList dl = callParameters[3] as DocumentList;

				if (dl == null)
				{
					ClientLogger.Error("Параметр вызова плагина [DOC_LIST], равен null");
					MessageBox.Show("Неверные параметры вызова модуля.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return null;
				}

				// DOC_LIST is read only in this branch, so a null DOC_LIST does no harm when
				// documents are selected.
				string strLinksAll = GridUtilities.GetAllLinks(dl, dl.Grid) as string;

				if (Misc.IsStringEmpty(strLinksAll))
				{
					MessageBox.Show("Нет документов для выбора", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return null;
				}

				links = strLinksAll.Split(',');
			}
			else
			{
				// Unlike Run and Reset, closing this prompt by any means other than Yes cancels
				// the command.
				if (MessageBox.Show("Откатить последний аналитический признак для выбранных документов?", "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
				{
					return null;
				}
			}

			// The true flag makes RunSigns roll back the most recent tag on each document instead
			// of applying one.
			ServerResult res = AnaliticSigns.RunSigns(links, true);

			// When the server reports an error, the message is shown and the command stops without
			// reloading the list.
			if (Utils.ShowErrMsg(res, "Ошибка отмены последнего аналитического признака. "))
			{
				return null;
			}

			MessageBox.Show("Последний аналитический признак отменен успешно!", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);

			// A FORM that is not a FormDocumentList only blocks the refresh. The undo has already
			// been done on the server.
			FormDocumentList parent = callParameters[2] as FormDocumentList;

			if (parent == null)
			{
				MessageBox.Show("Ошибка обновления списка документов", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}

			parent.LoadDocumentListFromServer();

			return null;
		}

		#endregion
	}
}

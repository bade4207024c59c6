/*
 * Deletes the locally stored copies of selected documents and then reloads the document-list form
 * from cache. Utils.EvalLinks builds the selection from LINK and the comma-separated LINKS. The
 * DocumentList does the deletion and sets an out flag telling whether any local documents were
 * among the selection. Only when that flag is set is the FORM parameter checked and the list
 * reloaded.
 */
using System;
using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.Classes;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.WelraLor;

namespace LanvoNo.SmartBudget.Plugins
{
    [CallParameters("LINK, LINKS, DOC_LIST, FORM")]
    public class DeleteLocalDocuments : IPluginInterface
	{
	
	#region IPluginInterface Members

		public object Execute(object[] callParameters)
        {
            if (callParameters == null || callParameters.Length != 4)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.",
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return null;
            }
            string linksString = callParameters[1] as string;
            string[] links = null;
            // An empty LINKS string leaves links null; otherwise "a,b" splits into two entries
            // without trimming.
            if (!Misc.IsStringEmpty(linksString))
                links = linksString.Split(',');
            // Unlike the as cast on LINKS, this direct cast throws if LINK holds a non-string
            // value.
            string link = (string)callParameters[0];
            string[] currentLinks = Utils.EvalLinks(links, link);

            if (currentLinks == null)
            {
                MessageBox.Show("Выберите документы для удаления", "Внимание", 
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return null;
            }

            DocumentList documents = callParameters[2] as DocumentList;
            string[] outLinks;
            bool hasLocalDocuments;
            // hasLocalDocuments decides whether the user only gets a notice or the form is
            // reloaded.
            documents.DeleteLocalDocuments(currentLinks, out outLinks, out hasLocalDocuments);
            if (!hasLocalDocuments)
            {
                MessageBox.Show("Нет локальных документов для удаления", "Внимание",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return null;
            }
            // The form is validated after the deletion, so a wrong FORM parameter shows an error
            // after the local documents have already been removed.
            FormDocumentList form = callParameters[3] as FormDocumentList;
            if (form == null)
            {
                ClientLogger.Error("Параметр FORM для DeleteLocalDocuments равен null");
                MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.",
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return null;
            }
            // Reloading from cache makes the form show the list as it stands after the deletion.
            form.LoadDocumentListFromCache();
            return null;
		}

	#endregion
    }

}

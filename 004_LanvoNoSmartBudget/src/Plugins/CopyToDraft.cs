/*
 * Copies selected documents to draft through the document-list form. The comma-separated LINKS
 * string and the single LINK are combined by Utils.EvalLinks into the set to act on. A null result
 * means nothing is selected, and the user is asked to choose documents. The FORM parameter must be
 * a FormDocumentList, which performs the copy.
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
    [CallParameters("LINK, LINKS, FORM")]
    public class CopyToDraft : IPluginInterface
	{
	
	#region IPluginInterface Members

		public object Execute(object[] callParameters)
        {
            if (callParameters == null || callParameters.Length != 3)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.",
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return null;
            }
            string linksString = callParameters[1] as string;
            string[] links = null;
            // When Misc.IsStringEmpty reports LINKS empty, links stays null and is passed to
            // EvalLinks that way. Otherwise "a,b" splits into two entries, with no trimming of
            // spaces.
            if (!Misc.IsStringEmpty(linksString))
                links = linksString.Split(',');
            string link = callParameters[0] as string;
            string[] currentLinks = Utils.EvalLinks(links, link);

            if (currentLinks == null)
            {
                MessageBox.Show("Выберите документы для копирования", "Внимание", 
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return null;
            }

            // The form is checked only after the selection, so an empty selection shows the
            // selection prompt even when FORM is wrong.
            FormDocumentList form = callParameters[2] as FormDocumentList;
            if (form == null)
            {
                ClientLogger.Error("Параметр FORM для DeleteLocalDocuments равен null");
                MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.",
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return null;
            }
            form.CopyToDraft(currentLinks);
            return null;
		}

	#endregion
    }

}

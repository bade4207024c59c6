/*
 * Opens the FormBC dialog for the document of the edit form passed first, using an optional array
 * of two strings: the number of visible tabs and whether actions are enabled. The defaults are 7
 * tabs with actions on, and a count outside 1 to 7 stops with an error. When the document has
 * grids, the first grid's active row gives the starting index, and all grids commit their edits
 * before the dialog opens.
 */
namespace LanvoNo.SmartBudget.Plugins
{
    using System;
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinGrid;
    using LanvoNo.SmartBudget.Classes;
    using LanvoNo.SmartBudget.Forms;
    using LanvoNo.SmartBudget.KSCommon;
    using LanvoNo.SmartBudget.Plugin;
	/// <summary>
	/// плагин вызова просмотра БК из документа
	/// </summary>
    [CallParametersAttribute("FORM, ARGS")]
    public class ShowBK : IPluginInterface
    {
        public object Execute(object[] callParameters)
        {
            if ((callParameters == null) || (callParameters.Length != 2))
            {
                MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            var ef = callParameters[0] as FormEdit;
            if (ef == null)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            // A missing or non-array args value, or one whose length is not 2, keeps the defaults
            // without any message.
            string[] args = callParameters[1] as string[];
            int visibleTabs = 7;
            bool enableActions = true;
            
            if ((args != null) && (args.Length == 2))
            {
                // A failed int.TryParse sets visibleTabs to 0, so a bad first argument is logged
                // here and then rejected by the range check below.
                if (!int.TryParse(args[0], out visibleTabs))
                {
                    ClientLogger.Error(string.Format(
                        "Ошибочное значение аргумента _видимость закладок_ [{0}]", args[0]));
                }
                int iea;
                if (int.TryParse(args[1], out iea))
                {
                    // Only the value 1 enables actions; "0", "2" or "-1" all disable them, while
                    // text that does not parse keeps the default true.
                    enableActions = iea == 1;
                }
                else
                {
                    ClientLogger.Error(string.Format(
                        "Ошибочное значение аргумента _возможность добавления строк БК_ [{0}]", args[1]));
                }
            }
            // For example, args {"3", "1"} give 3 visible tabs with actions on and pass this
            // check, while {"9", "1"} fail here.
            if ((visibleTabs < 1) || (visibleTabs > 7))
            {
                ClientLogger.Debug(string.Format(
                    "Некорректное значение аругмента _видимость закладок_ [{0}]", visibleTabs));
                MessageBox.Show("Некорректные аргумент вызова модуля.", "Ошибка вызова модуля.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            int selectedIndex = 0;
            FormBC fr;
            if (ef.Document.Controls.DocumentGridsList.Count > 0)
            {
                // Only the first grid's active row is checked; the other grids may have none.
                if (((UltraGrid)ef.Document.Controls.DocumentGridsList[0].ThisControl).ActiveRow == null)
                {
                    MessageBox.Show("Необходимо выделить строку для редактирования БК.", 
                        "Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return null;
                }
                // The row's Index becomes selectedIndex for FormBC, and the loop below commits
                // every grid's data and clears its active cell before the dialog is built.
                selectedIndex = ((UltraGrid)ef.Document.Controls.DocumentGridsList[0].ThisControl).ActiveRow.Index;

                //подтверждаем изменения, если есть
                foreach (WGrid wgr in ef.Document.Controls.DocumentGridsList)
                {
                    ((UltraGrid)wgr.ThisControl).UpdateData();
                    ((UltraGrid)wgr.ThisControl).ActiveCell = null;
                }
                // The last argument is true only on this branch, where the document has at least
                // one grid; on the other branch selectedIndex stays 0.
                fr = new FormBC(ef.Document, selectedIndex, visibleTabs, enableActions, true);
            }
            else
            {
                fr = new FormBC(ef.Document, selectedIndex, visibleTabs, enableActions, false);
            }
            // ShowDialog blocks until the dialog closes, and the plugin returns null whatever the
            // dialog's result.
            fr.ShowDialog();
            return null;
        }
    }
}

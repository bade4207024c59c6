/*
 * Removes a row from a document grid named by the first argument. Execute checks for two
 * parameters and a non-empty string array. It then looks up args[0] in the document's control
 * collection and calls DelRow when the control is a WGrid. Any exception raised in the body is
 * logged and swallowed, and null is returned.
 */
using System;
using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.Classes;
using System.Windows.Forms;

namespace LanvoNo.SmartBudget.Plugins
{
    [CallParameters("ARGS, DOCUMENT")]
    public class DelDocAlias : IPluginInterface
    {
        #region IPluginInterface Members

        public object Execute(object[] callParameters)
        {
            try
            {
                if (callParameters == null || callParameters.Length != 2)
                {
                    MessageBox.Show("Некорректные параметры вызова модуля AddDocAlias.", "Ошибка вызова модуля.",
                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return null;
                }
                string[] args = callParameters[0] as string[];

                // Only args[0] is read, so a single element is enough; unlike the add and edit
                // plugins, no length of six is required.
                if (args == null || args.Length == 0)
                {
                    ClientLogger.Error("Не заданы аргументы вызова плагина DelDocAlias");
                    MessageBox.Show("Некорректные параметры вызова модуля AddDocAlias.", "Ошибка вызова модуля.",
                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return null;
                }
                Document doc = callParameters[1] as Document;
                WGrid doc_grid = doc.Controls[args[0]] as WGrid;
                // A missing control, or one that is not a WGrid, is only logged; the user sees no
                // message box.
                if (doc_grid == null)
                {
                    ClientLogger.Error("Не найден контрол с кодом " + args[0] + ". Удаление alias невозможно");
                    return null;
                }
                doc_grid.DelRow();
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка удаления alias из грида", e);
            }
            return null;
        }

        #endregion
    }
}

/*
 * Plugin entry point that hands a six-element string argument array to the document's alias-adding
 * routine. Execute first checks the call shape: exactly two parameters, the first being a string
 * array of length six. Any mismatch shows a stop-icon error box and returns null; a bad args array
 * also writes a log line.
 */
using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.Classes;
using System.Windows.Forms;

namespace LanvoNo.SmartBudget.Plugins
{
    [CallParameters("ARGS, DOCUMENT")]
    public class AddDocAlias : IPluginInterface
    {
        #region IPluginInterface Members

        public object Execute(object[] callParameters)
        {
            if (callParameters == null || callParameters.Length != 2 )
            {
                MessageBox.Show("Некорректные параметры вызова модуля AddDocAlias.", "Ошибка вызова модуля.",
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return null;
            }
            string[] args = callParameters[0] as string[];
            // Both a null array and a wrong count land here; the inner branch only picks which log
            // text is written before the shared message box.
            if (args == null || args.Length != 6)
            {
                if (args == null)
                    ClientLogger.Error("Ошибка вызова плагина AddDocAlias. args == null");
                else
                    ClientLogger.Error("Ошибка вызова плагина AddDocAlias. Неверное число параметров args");
                MessageBox.Show("Некорректные параметры вызова модуля AddDocAlias.", "Ошибка вызова модуля.",
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return null;
            }
            // If the second parameter is not a Document, the as cast gives null and the call is
            // skipped silently.
            Document doc = callParameters[1] as Document;
            if (doc != null)
                doc.AddDocAlias(args);
            return null;
        }

        #endregion
    }
}

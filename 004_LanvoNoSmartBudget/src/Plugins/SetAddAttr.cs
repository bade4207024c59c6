/*
 * Sets one additional attribute on a document from plugin arguments. Execute requires exactly two
 * call parameters: a Document at index 0 and, at index 1, a string array of exactly two items. It
 * logs and shows an error box when either is wrong, and otherwise calls doc.SetAddAttr with the
 * first item as the name and the second as the value. It returns null on every path.
 */
using System.Windows.Forms;

using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.Plugin;

namespace LanvoNo.SmartBudget.Plugins
{
    [CallParametersAttribute("DOCUMENT, ARGS")]
    public class SetAddAttr : IPluginInterface
    {
        /// <summary>
        /// Вызывается плагином.
        /// </summary>
        /// <param name="callParameters">Массив объектов: 
        /// 0) doc - текущий документ 
        /// 1) name, value - имя и значение доп атрибута
        /// </param>
        /// <returns>Объект результата работы плагина
        /// </returns>
        public object Execute(object[] callParameters)
        {
            // A wrong parameter count only shows the box, while the later failures are also
            // written to ClientLogger.
            if (callParameters == null || callParameters.Length != 2)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.",
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            Document doc = callParameters[0] as Document;
            if (doc == null)
            {
                ClientLogger.Error("doc == null при вызове плагина SetAddAttr");
                MessageBox.Show("Некорректные параметры вызова модуля.",
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            string[] arguments = callParameters[1] as string[];
            if (arguments == null || arguments.Length != 2)
            {
                ClientLogger.Error("Неверное число аргументов вызова плагина SetAddAttr");
                MessageBox.Show("Некорректные параметры вызова модуля.",
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            doc.SetAddAttr(arguments[0], arguments[1]);
            
            return null;
        }
    }
}

/*
 * Opens the document settings dialog for a form code. Execute expects exactly one call parameter
 * holding that code as a string. A wrong count, a non-string or a value that Misc.IsStringEmpty
 * rejects ends with an error box, and the last two cases are also logged. Otherwise
 * FormDocumentSettings is built with the code and shown modally before null is returned.
 */
using System;
using System.Windows.Forms;

using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;
using LanvoNo.SmartBudget.Plugin;

namespace LanvoNo.SmartBudget.Plugins
{
    [CallParametersAttribute("CODE")]
    public class ShowDocumentSettings : IPluginInterface
    {
        /// <summary>
        /// Вызывается плагином.
        /// </summary>
        /// <param name="callParameters">Массив объектов: 
        /// 0) doc - код формы, для которой вызывается окно настроек 
        /// </param>
        /// <returns>Объект результата работы плагина
        /// </returns>
        public object Execute(object[] callParameters)
        {
            if (callParameters == null || callParameters.Length != 1)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.",
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            // The as cast turns a non-string parameter into null, which then goes to the same
            // IsStringEmpty check as an empty code.
            string code = callParameters[0] as string;
            if (Misc.IsStringEmpty(code))
            {
                ClientLogger.Error(String.Format("Не инициализированы или неверное количество аргументов вызова."));
                MessageBox.Show("Некорректные аргументы вызова модуля.",
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            FormDocumentSettings settings = new FormDocumentSettings(code);
            settings.ShowDialog();
            
            return null;
        }
    }
}

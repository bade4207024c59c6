/*
 * Reloads a list of documents from the server for the window that invoked it. Execute inspects the
 * single FORM parameter: a FormNavigator is refreshed through UpdateFromServer and a
 * FormDocumentList through LoadDocumentListFromServer. A missing parameter or any other object
 * produces an error box, and null is returned in every case.
 */
using System.Windows.Forms;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;
using LanvoNo.SmartBudget.Forms;

namespace LanvoNo.SmartBudget.Plugins
{
    /// <summary>
    /// Плагин перезагрузки списка документов.
    /// </summary>
    [CallParametersAttribute("FORM")]
    public class GetServerDocumentsList : IPluginInterface
    {
        /// <summary>
        /// Выполняет перзагрузку списка документов.
        /// </summary>
        /// <param name="callParameters">Объект формы списка документов.</param>
        /// <returns>null</returns>
        public object Execute(object[] callParameters)
        {

            if (callParameters == null || callParameters.Length == 0 || callParameters[0] == null)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.",
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return null;
            }

            //В общем навигаторе плагин обновления списка будет другим,
            //пусть будет так.
            if (callParameters[0] is FormNavigator)
            {
                FormNavigator navForm = callParameters[0] as FormNavigator;
                navForm.UpdateFromServer();

                return null;
            }

            // Any object that is neither type ends up here as null and gets the same error as a
            // missing parameter.
            FormDocumentList form = callParameters[0] as FormDocumentList;
            if (form == null)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.",
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return null;
            }
            
            form.LoadDocumentListFromServer();

            return null;
        }
    }
}

using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.WelraLor;
using System.Windows.Forms;
using LanvoNo.SmartBudget.Forms;

namespace LanvoNo.SmartBudget.Plugins
{
    ///<summary>
    /// Копирование документа
    /// </summary>
    [CallParameters("FORM, LINK")]
    public class CopyDocuments : IPluginInterface
    {
        #region public methods

        /// <summary>
        /// Копирование документа
        /// </summary>
        /// <param name="callParameters">Параметры вызова плагина, 
        /// 1-ый - форма со списком документов (FormDocumentList) (завязанная
        /// на определенную схему документа и список документов), 
        /// 2-ой - ссылка на копируемый документ</param>
        /// <returns>Возвращает null</returns>
        public object Execute(object[] callParameters)
        {
            // Exactly two arguments are required: the list form and the link of the document to
            // copy.
            if(callParameters == null || callParameters.Length != 2)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // Проверка наличия выбранного документа
            string link = callParameters[1] as string;
            // The emptiness check comes before the form check, so a missing selection shows a hint
            // rather than an error.
            if(Misc.IsStringEmpty(link))
            {
                MessageBox.Show("Выберите документ для копирования.", "Сообщение.", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return null;
            }

            // Мы обязаны проверить тип, т.к. аргументы нам шлет другая форма
            FormDocumentList documentsList = callParameters[0] as FormDocumentList;
            if(documentsList == null)
            {
                LanvoNo.SmartBudget.KSCommon.ClientLogger.Error("Передана не инициализированная форма списка документов");
                MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // Осуществление копирования
            documentsList.CopyDocument(link);
            return null;
        }
        #endregion
    }
}

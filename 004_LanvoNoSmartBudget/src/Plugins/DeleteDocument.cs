using System;
using LanvoNo.SmartBudget.WelraLor;
using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.Classes;
using System.Windows.Forms;

namespace LanvoNo.SmartBudget.Plugins
{
    /// <summary>
    /// Удаление документа
    /// </summary>
    [CallParameters("DOC_SCHEMA,LINK,DOC_LIST")]
    public class DeleteDocument : IPluginInterface
    {
        #region public methods

        /// <summary>
        /// Удаление документа (если связан, то удаляет и
        /// связанные с ним документы в том числе и их отображения)
        /// </summary>
        /// <param name="callParameters">Параметры вызова плагина, 
        /// 1-ый - схема документа, 2-ой - ссылка на удаляемый документ, 
        /// 3-ий - список документов</param>
        /// <returns>Возвращает null</returns>
        public object Execute(object[] callParameters)
        {
            // Exactly three arguments are required: the schema, the link and the list.
            if( callParameters == null || callParameters.Length != 3 )
            {
                MessageBox.Show("Неверные параметры вызова модуля.",
                    "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            
            // Проверка схемы документа на корректность
            DocumentSchema documentSchema = callParameters[0] as DocumentSchema;
            // The schema is only checked here and is not used later in this method.
            if( documentSchema == null )
            {
                MessageBox.Show("Неверные параметры вызова модуля.", "Ошибка",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // Проверка: выбран ли документ для удаления
            string linkDocument = callParameters[1] as string;
            if (Misc.IsStringEmpty( linkDocument ))
	        {
		        MessageBox.Show("Выберите документ для удаления.", "Сообщение.", 
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
		        return null;
	        }
            
            // Список документов
            DocumentList documentList = callParameters[2] as DocumentList;

            try
            {
                documentList.DeleteDocument(linkDocument);
            }
            catch(Exception ex)
            {
                // The user sees the exception message. Nothing is written to the log.
                MessageBox.Show(string.Format("Ошибка удаления документа \r\n{0}.", ex.Message), "Ошибка",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }

        #endregion
    }
}

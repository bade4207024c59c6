/*
 * Opens one document edit form for each link in the second call parameter. It first checks that
 * the first parameter is a document schema and that a non-blank link string was passed. Each form
 * gets the same schema and the third parameter cast to a document list.
 */
using System;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Plugin;
using System.Windows.Forms;
using LanvoNo.SmartBudget.Forms;

namespace LanvoNo.SmartBudget.Plugins
{
    /// <summary>
    /// Документ: Свойства
    /// </summary>
    [CallParameters("DOC_SCHEMA,LINK,DOC_LIST")]
    public class EditDocument : IPluginInterface
    {
        #region public methods

        /// <summary>
        /// Свойства документа
        /// </summary>
        /// <param name="callParameters">Параметры вызова плагина, 
        /// 1-ый - схема документа, 2-ой - ссылки документов для редактирования, 
        /// 3-ий - список документов</param>
        /// <returns>Возвращает null</returns>
        public object Execute(object[] callParameters)
        {
            if(!(callParameters[0] is DocumentSchema))
            {
                MessageBox.Show("Неверные параметры вызова модуля редактирования");
                return null;
            }
            // A null, empty or whitespace-only link string shows a prompt to choose a document and
            // opens nothing.
            if(callParameters[1]==null || callParameters[1].ToString()==null || callParameters[1].ToString().Trim()==string.Empty)
            {
                MessageBox.Show("Выберите документ  для редактирования", "Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return null;
            }
            // A trailing comma is dropped first, so "A,B," becomes the two links "A" and "B".
            string[] arrDocs = callParameters[1].ToString().TrimEnd(',').Split(',');
            try
            {
                foreach(string nextDoc in arrDocs)
                {
                    FormEdit form = new FormEdit(callParameters[0] as Classes.DocumentSchema, nextDoc, callParameters[2] as Classes.DocumentList);
                    form.Show();
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop, but forms already shown stay open.
                MessageBox.Show("Ошибка редактирования документа.");
				LanvoNo.SmartBudget.KSCommon.ClientLogger.Error("Ошибка редактирования документа", ex);
            }
            return null;
        }

        #endregion
    }
}

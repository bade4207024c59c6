/*
 * Opens a new-document edit form from the schema and document list passed as the first two call
 * parameters. Any exception while creating or showing the form is shown to the user as a message,
 * logged, and not propagated.
 */
using System;
using LanvoNo.SmartBudget.Plugin;
using System.Windows.Forms;
using LanvoNo.SmartBudget.Forms;

namespace LanvoNo.SmartBudget.Plugins
{
    /// <summary>
    /// Новый документ
    /// </summary>
    [CallParameters("DOC_SCHEMA,DOC_LIST")]
    public class NewDocument : IPluginInterface
    {
        #region public methods

        /// <summary>
        /// Новый документ
        /// </summary>
        /// <param name="callParameters">Параметры вызова плагина, 
        /// 1-ый - схема документа, 2-ой - список документов</param>
        /// <returns>Возвращает null</returns>
        public object Execute(object[] callParameters)
        {
            try
            {
	            // Both parameters are cast with "as", so a value of the wrong type reaches
	            // FormEdit as null.
	            FormEdit form = new FormEdit(callParameters[0] as Classes.DocumentSchema, callParameters[1] as Classes.DocumentList);
	            form.Show();
            }
            catch(Exception ex)
            {
                MessageBox.Show("Ошибка создания нового документа.");
				LanvoNo.SmartBudget.KSCommon.ClientLogger.Error("Ошибка при создании документа", ex);
            }
            return null;
        }
        #endregion
    }
}

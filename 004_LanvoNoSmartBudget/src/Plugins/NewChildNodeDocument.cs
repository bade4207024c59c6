using System;
using LanvoNo.SmartBudget.Plugin;
using System.Windows.Forms;
using LanvoNo.SmartBudget.Forms;

namespace LanvoNo.SmartBudget.Plugins
{
    ///<summary>
    /// Новый документ с родителем
    /// </summary>
    [CallParameters("DOC_SCHEMA,DOC_LIST,LINK")]
    public class NewChildNodeDocument : IPluginInterface
    {
        #region public methods

        /// <summary>
        /// Новый документ
        /// </summary>
        /// <param name="callParameters">Параметры вызова плагина, 
        /// 1-ый - схема документа, 2-ой - список документов, 
        /// 3-ий - ссылка документа-родителя</param>
        /// <returns>Возвращает null</returns>
        public object Execute(object[] callParameters)
        {
            try
            {
                // ToString throws when the link is null, and that exception lands in the catch
                // below.
                string masterLnk = callParameters[2].ToString();
                FormEdit form = new FormEdit(callParameters[0] as Classes.DocumentSchema,
                    callParameters[1] as Classes.DocumentList, masterLnk);
                form.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка создания нового документа.");
                LanvoNo.SmartBudget.KSCommon.ClientLogger.Error("Ошибка при создании документа", ex);
            }
            return null;
        }
        #endregion
    }
}

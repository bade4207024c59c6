using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.Forms;
using System.Windows.Forms;

namespace LanvoNo.SmartBudget.Plugins
{
    /// <summary>
    /// Закрытие документа
    /// </summary>
    [CallParameters("FORM")]
    public class CloseDocument : IPluginInterface
    {
        #region public methods

        /// <summary>
        /// Закрытие документа
        /// </summary>
        /// <param name="callParameters">Параметры вызова плагина, нулевой - форма редактирования
        /// документа (FormEdit), откуда был произведен вызов</param>
        /// <returns>Возвращает null</returns>
        public object Execute(object[] callParameters)
        {
            // Non-form arguments are ignored without any message.
            if(callParameters[0] is Form)
            {
                (callParameters[0] as Form).Close();
            }
            return null;
        }
        #endregion
    }
}

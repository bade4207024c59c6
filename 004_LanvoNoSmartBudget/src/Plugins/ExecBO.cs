using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;
using System.Windows.Forms;
using LanvoNo.SmartBudget.Forms;

namespace LanvoNo.SmartBudget.Plugins
{
    /// <summary>
    /// Отчет исполнения БО
    /// </summary>
    [CallParameters("")]
    public class ExecBO : IPluginInterface
    {
        #region public methods

        /// <summary>
        /// Отчет исполнения БО
        /// </summary>
        /// <param name="callParameters">Параметры вызова плагина</param>
        /// <returns>Возвращает null</returns>
        public object Execute(object[] callParameters)
        {
            // The key passed to FormState selects which state report the form shows.
            FormState form = new FormState("BO_EXEC");
            form.Show();
            return null;
        }
        #endregion
    }
}

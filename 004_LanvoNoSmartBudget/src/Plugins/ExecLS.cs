using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;
using System.Windows.Forms;
using LanvoNo.SmartBudget.Forms;

namespace LanvoNo.SmartBudget.Plugins
{
    /// <summary>
    /// Отчет исполнения БО/ЛС
    /// </summary>
    [CallParameters("")]
    public class ExecLS : IPluginInterface
    {
        #region public methods

        /// <summary>
        /// Отчет исполнения БО/ЛС
        /// </summary>
        /// <param name="callParameters">Параметры вызова плагина</param>
        /// <returns>Возвращает null</returns>
        public object Execute(object[] callParameters)
        {
            // The same form is used as in the BO report, but with a different report key.
            FormState form = new FormState("ACC_STATE");
            form.Show();
            return null;
        }
        #endregion
    }
}

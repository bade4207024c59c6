using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.Forms;
using System.Windows.Forms;

namespace LanvoNo.SmartBudget.Plugins
{
    /// <summary>
    /// Настройки
    /// </summary>
    [CallParametersAttribute("")]
    public class Settings : IPluginInterface
    {
        #region public methods

        /// <summary>
        /// Настройки (вызывает форму ввода параметров)
        /// </summary>
        /// <param name="callParameters">Параметры вызова плагина</param>
        /// <returns>Возвращает null</returns>
        public object Execute(object[] callParameters)
        {
            FormSettings form = new FormSettings();
            // The form is shown modally, so the plugin returns only after the settings form is
            // closed.
            form.ShowDialog();
            return null;
        }

        #endregion
    }
}

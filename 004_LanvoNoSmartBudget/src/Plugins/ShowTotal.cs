/*
 * Ignores its call parameters, shows a fixed greeting box on each run and returns null.
 */
namespace LanvoNo.SmartBudget.Plugins
{
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinGrid;
    using LanvoNo.SmartBudget.Plugin;
	/// <summary>
	/// Плагин просмотра Итога
	/// </summary>
    [CallParametersAttribute("")]
    public class ShowTotal : IPluginInterface
    {
        public object Execute(object[] callParameters)
        {
            MessageBox.Show("Hello from Plugin");
            return null;
        }
    }
}

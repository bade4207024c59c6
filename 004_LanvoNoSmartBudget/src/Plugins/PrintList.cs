/*
 * Ignores its parameters, shows a box saying the module for printing document lists is in
 * development and returns null.
 */
namespace LanvoNo.SmartBudget.Plugins
{
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinGrid;
    using LanvoNo.SmartBudget.Plugin;
	/// <summary>
	/// Описание плагина печати списков
	/// </summary>
    [CallParametersAttribute("")]
    public class PrintList : IPluginInterface
    {
        public object Execute(object[] callParameters)
        {
            MessageBox.Show("Модуль печати списка документов в разработке");
            return null;
        }
    }
}

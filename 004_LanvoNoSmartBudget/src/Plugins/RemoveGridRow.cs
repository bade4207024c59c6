/*
 * Checks that the first call parameter is an edit form and, if so, shows a fixed message box; the
 * form and its grids are not changed, and null is returned on every path.
 */
namespace LanvoNo.SmartBudget.Plugins
{
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinGrid;
    using LanvoNo.SmartBudget.Forms;
    using LanvoNo.SmartBudget.Plugin;
	/// <summary>
	/// Плагин удаления строк из грида
	/// </summary>
    [CallParametersAttribute("FORM")]
    public class RemoveGridRow : IPluginInterface
    {
        public object Execute(object[] callParameters)
        {
            // Parameters beyond the first are allowed; only a missing or null first element is
            // rejected here.
            if ((callParameters == null) || (callParameters.Length == 0) || (callParameters[0]==null))
            {
                MessageBox.Show("Некорректные параметры вызова модуля.", 
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            var ef = callParameters[0] as FormEdit;
            if (ef == null)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.", 
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            MessageBox.Show("RemoveGridRow Plugin");

            
            return null;
        }
    }
}

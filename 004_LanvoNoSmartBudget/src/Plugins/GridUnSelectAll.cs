/*
 * Checks for exactly one parameter that is an UltraGrid and hands it to GridUtilities.UnSelectAll
 * to clear the row checkboxes; bad parameters end with an error box, and null is always returned.
 */
namespace LanvoNo.SmartBudget.Plugins
{
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinGrid;
    using LanvoNo.SmartBudget.Classes;
    using LanvoNo.SmartBudget.Plugin;

	/// <summary>
	/// Снимает все чекбоксы выделения строк грида
	/// </summary>
    [CallParametersAttribute("GRID")]
    public class GridUnSelectAll : IPluginInterface
    {
        public object Execute(object[] callParameters)
        {
            if ((callParameters == null) || (callParameters.Length != 1))
            {
                MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            // A non-grid first parameter gives null from the as-cast and is reported like a wrong
            // count.
            var grid = callParameters[0] as UltraGrid;
            if (grid == null)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            GridUtilities.UnSelectAll(grid);
            return null;
        }
    }
}

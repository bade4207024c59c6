/*
 * Takes exactly one parameter, a grid, commits any pending edit in its active row and then passes
 * the grid to GridUtilities.CheckBeetweenSelected; every path returns null.
 */
namespace LanvoNo.SmartBudget.Plugins
{
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinGrid;
    using LanvoNo.SmartBudget.Plugin;
    using LanvoNo.SmartBudget.Classes;

	/// <summary>
	/// Выделяет все строки между выделенными строками 
	/// </summary>
    [CallParametersAttribute("GRID")]
    public class GridCheckBeetwenSelected : IPluginInterface
    {
        public object Execute(object[] callParameters)
        {
            // Exactly one parameter is required, so two or more are rejected as well as none.
            if ((callParameters == null) || (callParameters.Length != 1))
            {
                MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            var grid = callParameters[0] as UltraGrid;
            if (grid == null)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            // Update writes the active row's pending edits before the helper is called; with no
            // active row this step is skipped.
            if (grid.ActiveRow != null)
            {
                grid.ActiveRow.Update();
            }
            GridUtilities.CheckBeetweenSelected(grid);
            return null;
        }
    }
}

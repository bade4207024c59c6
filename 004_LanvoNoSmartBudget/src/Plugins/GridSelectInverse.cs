/*
 * Checks that exactly one parameter was passed and that it is an UltraGrid, then leaves the
 * inversion itself to GridUtilities.InverseSelection; bad parameters end with an error box, and
 * null is always returned.
 */
namespace LanvoNo.SmartBudget.Plugins
{
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinGrid;
    using LanvoNo.SmartBudget.Plugin;
    using Classes;

	/// <summary>
	/// Инвертирует выделение строк грида
	/// </summary>
    [CallParametersAttribute("GRID")]
    public class GridSelectInverse : IPluginInterface
    {
        public object Execute(object[] callParameters)
        {
            if ((callParameters == null) || (callParameters.Length != 1))
            {
                MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            // Any object that is not an UltraGrid, null included, fails the as-cast and gets the
            // same error as a wrong count.
            var grid = callParameters[0] as UltraGrid;
            if (grid == null)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            GridUtilities.InverseSelection(grid);
            return null;
        }
    }
}

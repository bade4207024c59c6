/*
 * Sets the CHECKED cell to true on every data row from the first one up to and including the
 * grid's active row, committing each row as it goes. It needs exactly one parameter, a grid, and
 * returns without a message when the column lookup gives null or there is no active row.
 */
namespace LanvoNo.SmartBudget.Plugins
{
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinGrid;
    using LanvoNo.SmartBudget.Plugin;

	/// <summary>
	/// Выделяет все строки начиная с первой по текущую (активную строку грида)
	/// </summary>
    [CallParametersAttribute("GRID")]
    public class GridCheckFromStartTillCurrent : IPluginInterface
    {
        public object Execute(object[] callParameters)
        {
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
            UltraGridColumn ugc = grid.DisplayLayout.Bands[0].Columns["CHECKED"];
            if (ugc == null)
            {
                return null;
            }
            UltraGridRow ugr = grid.ActiveRow;
            if (ugr == null)
            {
                return null;
            }
            // The active row is ticked before the break, so with row 3 active, rows 0 to 3 are
            // ticked; if the active row is never yielded by the enumerator, every data row gets
            // ticked.
            foreach (UltraGridRow row in grid.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                row.Cells[ugc].Value = true;
                // Update commits each changed cell to its row at once instead of leaving it
                // pending.
                row.Update();
                if (row == ugr)
                {
                    break;
                } 
            }
            return null;
        }
    }
}

/*
 * Sets the CHECKED cell to true on every data row of the grid passed as the only parameter,
 * committing each row with Update. Parameter errors show an error box, while a null column lookup
 * returns without a message; every path returns null.
 */
namespace LanvoNo.SmartBudget.Plugins
{
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinGrid;
    using LanvoNo.SmartBudget.Plugin;

	/// <summary>
	/// Выделяет все строки грида
	/// </summary>
    [CallParametersAttribute("GRID")]
    public class GridSelectAll : IPluginInterface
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
            // Unlike the plugins that tick from the start or to the end, this one needs no active
            // row.
            foreach (UltraGridRow row in grid.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                row.Cells[ugc].Value = true;
                row.Update();
            }
            return null;
        }
    }
}

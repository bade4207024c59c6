namespace LanvoNo.SmartBudget.Plugins
{
    using System;
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinGrid;
    using LanvoNo.SmartBudget.Plugin;

	/// <summary>
	/// Выделяет все строки грида начиная с текущей (активной) до последней строки грида
	/// </summary>
    [CallParametersAttribute("GRID")]
    public class GridCheckFromCurrenttTillEnd : IPluginInterface
    {
        /// <summary>
        /// Ticks the active row and every data row after it.
        /// </summary>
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
            bool reached = false;
            foreach (UltraGridRow row in grid.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                // Ticks rows from the active row onward in enumeration order. For example, with row 3
                // active in a 10-row grid, rows 3 to 9 are ticked.
                if (row == ugr)
                {
                    reached = true;
                }
                if (reached)
                {
                    row.Cells[ugc].Value = true;
                    row.Update();
                }
            }
            return null;
        }
    }
}

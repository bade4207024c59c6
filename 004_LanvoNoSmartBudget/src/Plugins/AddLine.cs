/*
 * Adds a row to one grid of a document: the grid holding keyboard focus, or the only grid when
 * none is focused. With several grids and none focused, nothing is added. Invalid parameters show
 * an error box, and the result is null in every case.
 */
using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.Classes;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace LanvoNo.SmartBudget.Plugins
{
    [CallParameters("DOCUMENT")]
    public class AddLine : IPluginInterface
	{
	
	#region IPluginInterface Members

		public object Execute(object[] callParameters)
        {
            if (callParameters == null || callParameters.Length < 1 || callParameters[0] == null)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.",
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return null;
            }
            Document document = callParameters[0] as Document;
            if (document == null)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.",
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return null;
            }
            if (document.Controls.DocumentGridsList.Count > 0)
            {
                WGrid grid = null;
                // The first grid in list order whose control is focused, or contains a focused
                // child such as an active cell editor, is chosen.
                foreach (WGrid g in document.Controls.DocumentGridsList)
                {
                    if (g.ThisControl.Focused || g.ThisControl.ContainsFocus)
                    {
                        grid = g;
                        break;
                    }
                }
                // Example: with three grids and none focused the method returns without adding;
                // with a single unfocused grid, that grid still receives the row.
                if (grid == null)
                {
                    if (document.Controls.DocumentGridsList.Count > 1 || document.Controls.DocumentGridsList.Count == 0)
                        return null;
                    grid = document.Controls.DocumentGridsList[0];
                }
                grid.AddRow();
            }
            return null;
		}

	#endregion
    }


}

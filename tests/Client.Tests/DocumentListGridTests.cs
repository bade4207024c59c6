using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using LanvoNo.SmartBudget.Forms;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The payment orders' list (FormDocumentList) as a user works it: a box ticked by hand takes part in the
    /// "Отметка" tools, the tick tools of the popup tick the right rows, and a click on a row's selector makes
    /// that row the one "Открыть" opens.
    /// </summary>
    public class DocumentListGridTests
    {
        private static FormDocumentList OpenList(out UltraGrid grid)
        {
            TestLogin.As("admin", "admin");
            FormDocumentList form = new FormDocumentList("DOCUMENTS_PP", "100");
            grid = (UltraGrid)typeof(FormDocumentList).GetField("ugDocumentsList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            UltraGrid shown = grid;
            form.Show();
            Assert.True(FormDriver.WaitFor(() => FormDriver.Tool(form, "Отметить все") != null && shown.Rows.Count >= 3), "список не загружен");
            return form;
        }

        // A click of the left button on the grid's view at the point.
        private static void Click(UltraGrid grid, Point point)
        {
            DataGridView view = grid.Controls.OfType<DataGridView>().First();
            MouseEventArgs args = new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0);
            foreach (string name in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                typeof(DataGridView).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { args });
            Application.DoEvents();
        }

        private static void TickByHand(UltraGrid grid, int row)
        {
            DataGridView view = grid.Controls.OfType<DataGridView>().First();
            Rectangle cell = view.GetCellDisplayRectangle(view.Columns["CHECKED"].Index, row, false);
            Click(grid, new Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2));
        }

        private static bool[] Ticks(UltraGrid grid)
        {
            grid.UpdateData();
            return grid.Rows.Take(3).Select(r => r.Cells["CHECKED"].Value is bool && (bool)r.Cells["CHECKED"].Value).ToArray();
        }

        [Fact]
        public void HandTick_ThenInverse_UnticksThatRow()
        {
            UltraGrid grid;
            using (FormDocumentList form = OpenList(out grid))
            {
                // The box stays as the user left it (no commit in between) when the tool runs.
                TickByHand(grid, 1);
                FormDriver.Tool(form, "Инвертировать отметку").PerformClick();

                Assert.Equal(new[] { true, false, true }, Ticks(grid));
            }
        }

        [Fact]
        public void TickTools_TickBetweenAndFromOrTillActiveRow()
        {
            UltraGrid grid;
            using (FormDocumentList form = OpenList(out grid))
            {
                TickByHand(grid, 0);
                TickByHand(grid, 2);
                FormDriver.Tool(form, "Отметить между отмеченными").PerformClick();
                Assert.Equal(new[] { true, true, true }, Ticks(grid));

                FormDriver.Tool(form, "Снять отметку").PerformClick();
                grid.ActiveRow = grid.Rows[1];
                FormDriver.Tool(form, "Отметить с первой до текущей").PerformClick();
                Assert.Equal(new[] { true, true, false }, Ticks(grid));

                FormDriver.Tool(form, "Снять отметку").PerformClick();
                FormDriver.Tool(form, "Отметить с текущей до последней").PerformClick();
                Assert.Equal(new[] { false, true, true }, Ticks(grid));
            }
        }

        [Fact]
        public void RowSelectorClick_MakesRowActive()
        {
            UltraGrid grid;
            using (FormDocumentList form = OpenList(out grid))
            {
                DataGridView view = grid.Controls.OfType<DataGridView>().First();
                Rectangle row = view.GetRowDisplayRectangle(2, false);
                Assert.NotEqual(grid.Rows[2], grid.ActiveRow);

                Click(grid, new Point(view.RowHeadersWidth / 2, row.Y + row.Height / 2));

                // "Открыть" = SmartBudget.EditDocument(DOC_SCHEMA,LINK,DOC_LIST): LINK is the active row's link.
                Assert.Equal(grid.Rows[2], grid.ActiveRow);
            }
        }
    }
}

/*
 * Writes the grid's display layout as XML to a file named after the code, inside the folder that
 * Mapper.LayoutPath gives for that code, then confirms with a message box. Exactly two parameters
 * are needed, grid then code, in the attribute's order, and null is always returned.
 */
namespace LanvoNo.SmartBudget.Plugins
{
    using System;
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinGrid;
    using LanvoNo.SmartBudget.KSCommon;
    using LanvoNo.SmartBudget.Plugin;

	/// <summary>
	/// Сохраняет настройки отображения грида
	/// </summary>
    [CallParametersAttribute("GRID,CODE")]
    public class SaveGridSettings : IPluginInterface
    {
        public object Execute(object[] callParameters)
        {
            if ((callParameters == null) || (callParameters.Length != 2))
            {
                MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            var grid = callParameters[0] as UltraGrid;
            var code = callParameters[1] as string;
            // A code that is null or only whitespace is rejected with the same error as a missing
            // grid.
            if ((grid == null) || (code == null) || (code.Trim() == string.Empty))
            {
                MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // For code "docs" the file is grid_view_docs.xml, placed in the folder that
            // LayoutPath("docs") returns.
            grid.DisplayLayout.SaveAsXml(System.IO.Path.Combine(Mapper.LayoutPath(code),
                                         string.Format("grid_view_{0}.xml", code)));
            MessageBox.Show("Настройки списка сохранены.", "Сообщение.",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            return null;
        }
    }
}

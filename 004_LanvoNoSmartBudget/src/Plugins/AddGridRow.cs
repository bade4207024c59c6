/*
 * Checks that the first call parameter is an edit form and, if so, shows a fixed message box;
 * every path returns null.
 */
namespace LanvoNo.SmartBudget.Plugins
{
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinGrid;
    using global::KSCommon.Services;
    using LanvoNo.SmartBudget.Forms;
    using LanvoNo.SmartBudget.KSCommon;
    using LanvoNo.SmartBudget.Plugin;
    using Microsoft.Office.Interop.Excel;
	/// <summary>
	/// Плагин добавления строки в грид
	/// </summary>
    [CallParametersAttribute("FORM")]
    public class AddGridRow : IPluginInterface
    {
        public object Execute(object[] callParameters)
        {
            // A null array, an empty array or a null first element all end here with an error box,
            // before any cast is tried.
            if ((callParameters == null) || (callParameters.Length == 0) || (callParameters[0] == null))
            {
                MessageBox.Show("Некорректные параметры вызова модуля.", 
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            // The as-cast gives null for any object that is not a FormEdit, so a wrong type gets
            // the same error as a missing one.
            var ef = callParameters[0] as FormEdit;
            if (ef == null)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.", 
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            MessageBox.Show("AddGridRow from Plugin");

   
            return null;
        }
    }
}

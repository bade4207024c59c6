/*
 * Opens the additional-entries dialog for the document behind an edit form. Execute takes the form
 * from the first call parameter and shows an error box and returns when that slot is absent or not
 * a FormEdit. Otherwise it builds FormAdditionalEntries from form.Document and shows it modally.
 * It returns null on every path.
 */
using System.Windows.Forms;

using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Plugins
{
    /// <summary>
    /// Плагин вызова доп проводок.
    /// </summary>
    [CallParametersAttribute("FORM")]
    public class AdditionalEntries : IPluginInterface
    {
        /// <summary>
        /// Вызывает формы вввода дополнительных проводок.
        /// </summary>
        public object Execute(object[] callParameters)
        {
            if (callParameters == null || callParameters.Length == 0 || callParameters[0] == null)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.",
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            
            FormEdit form = callParameters[0] as FormEdit;
            if (form == null)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            FormAdditionalEntries addForm = new FormAdditionalEntries(form.Document);
            // ShowDialog blocks until the user closes the dialog, so Execute returns only after
            // the entries window is gone.
            addForm.ShowDialog();

            return null;
        }
    }
}

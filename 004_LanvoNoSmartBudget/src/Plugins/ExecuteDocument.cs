/*
 * Saves the edit form passed as the first parameter through SaveToLocal, then closes the form and
 * adds its document to the list. An invalid parameter or a failed save stops with an error box,
 * and every path returns null.
 */
namespace LanvoNo.SmartBudget.Plugins
{
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinGrid;
    using LanvoNo.SmartBudget.Forms;
    using LanvoNo.SmartBudget.Plugin;

	/// <summary>
	/// Плагин выполнения и сохранения документов
	/// </summary>
    [CallParametersAttribute("FORM")]
    public class ExecuteDocument : IPluginInterface
    {
        public object Execute(object[] callParameters)
        {
            if ((callParameters == null) || (callParameters.Length == 0) || 
                (callParameters[0] == null))
            {

                MessageBox.Show("Некорректные параметры вызова модуля сохранения.", "Ошибка сохранения.", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            var ef = callParameters[0] as FormEdit;
            if (ef == null)
            {
                MessageBox.Show("Некорректные параметры вызова модуля сохранения.", "Ошибка сохранения.", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            // Closing and listing happen only after SaveToLocal returns true, so a failed save
            // leaves the form open and nothing is listed.
            if (!ef.SaveToLocal())
            {
                MessageBox.Show("Ошибка сохранения документа.", "Сообщение",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            // Unlike SaveDocument, this plugin closes the form before the document is added to the
            // list.
            ef.Close();
            ef.Document.AddDocumentToList();
            return null;
        }
    }
}

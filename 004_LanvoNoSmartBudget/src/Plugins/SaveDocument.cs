/*
 * Saves the edit form passed first through SaveToLocal and, on success, adds its document to the
 * list while the form stays open. Unlike the other plugins it returns a bool: false for bad
 * parameters or a failed save, and true otherwise.
 */
namespace LanvoNo.SmartBudget.Plugins
{
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinGrid;
    using LanvoNo.SmartBudget.Forms;
    using LanvoNo.SmartBudget.Plugin;
	/// <summary>
	/// Плагин сохранения документов
	/// </summary>
    [CallParametersAttribute("FORM")]
    public class SaveDocument : IPluginInterface
    {
        public object Execute(object[] callParameters)
        {
            if ((callParameters == null) || (callParameters.Length == 0) || 
                (callParameters[0] == null))
            {

                MessageBox.Show("Некорректные параметры вызова модуля сохранения.", "Ошибка сохранения.", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            var ef = callParameters[0] as FormEdit;
            if (ef == null)
            {
                MessageBox.Show("Некорректные параметры вызова модуля сохранения.", "Ошибка сохранения.", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (!ef.SaveToLocal())
            {
                MessageBox.Show("Ошибка сохранения документа.", "Сообщение",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // The document is listed only after a successful save, so a false result means nothing
            // was added.
            ef.Document.AddDocumentToList();
            return true;

        }
    }
}

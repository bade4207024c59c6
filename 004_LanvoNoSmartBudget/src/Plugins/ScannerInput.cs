/*
 * Opens the scanner input dialog modally for the document-list form passed as FORM, and returns
 * null once the dialog closes.
 */
using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.Forms;

namespace LanvoNo.SmartBudget.Plugins
{
    [CallParameters("FORM")]
    public class ScannerInput : IPluginInterface
    {
        #region IPluginInterface Members

        public object Execute(object[] callParameters)
        {
            FormScannerInput scanner = new FormScannerInput(callParameters[0] as FormDocumentList);
            scanner.ShowDialog();
            return null;
        }

        #endregion
    }
}

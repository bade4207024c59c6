/*
 * Shows a fixed greeting message box whatever the call parameters are, and returns null.
 */
using System.Windows.Forms;

using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Plugin;


namespace LanvoNo.SmartBudget.Plugins
{
    [CallParametersAttribute("FORM")]
    public class GetDocsListFromServer : IPluginInterface
    {
        public object Execute(object[] callParameters)
        {
            MessageBox.Show("Hello from Plugin GetDocsFromServer");
                        
            return null;
        }
    }
}

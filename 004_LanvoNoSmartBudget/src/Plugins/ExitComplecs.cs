using LanvoNo.SmartBudget.Plugin;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;

namespace LanvoNo.SmartBudget.Plugins
{
    /// <summary>
    /// Выход из комплекса
    /// </summary>
    [CallParameters("FORM")]
    public class ExitComplecs : IPluginInterface
    {
        /// <summary>
        /// Выход из комплекса
        /// </summary>
        /// <param name="callParameters">Параметры вызова плагина,
        /// 1-ый - форма, вызвавшая плагин (в нашем случае SmartComlpecsForm)</param>
        /// <returns>Возвращает null</returns>
        public object Execute(object[] callParameters)
        {
            if(callParameters[0] is Form)
            {
                CancelEventArgs cancel = new CancelEventArgs();
                // Exit can be cancelled by open forms. The restart only runs when nothing
                // cancelled it.
                Application.Exit(cancel);
                if(!cancel.Cancel)
                {
                    // The new process is started by a bare file name, which resolves against the
                    // current working directory.
                    Process.Start("SmartBudget.exe");
                }
            }
            return null;
        }
    }
}

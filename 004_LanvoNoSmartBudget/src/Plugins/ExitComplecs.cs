using LanvoNo.SmartBudget.Plugin;
using System.Windows.Forms;
using System.Diagnostics;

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
                Form form = (Form)callParameters[0];
                // The calling form is closed first: its FormClosing may cancel the exit or end the
                // application. Mono's Application.Exit(cancel) would close the main window before the
                // navigator asks. The restart only runs when the form did close.
                form.Close();
                if(form.IsDisposed)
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

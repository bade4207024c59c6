/*
 * Applies a menu command to an open form found by name. FORM holds the name looked up in
 * Application.OpenForms, and KEY holds the command. The keys mds_default and mds_tabbed switch the
 * main window's MDI display through FormMain.ShowMDITabbed with false or true; other keys change
 * nothing.
 */
using System;

using System.Windows.Forms;

using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.Classes;

namespace LanvoNo.SmartBudget.Plugins
{
    [CallParameters("FORM, KEY")]
    public class FormMenuCommand : IPluginInterface
    {
        #region IPluginInterface Members

        public object Execute(object[] callParameters)
        {
            Form form;
            if (callParameters == null || callParameters.Length != 2)
            {
                MessageBox.Show("Неверные параметры вызова модуля.", "Ошибка", 
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return null;
            }
            try
            {
                // An unknown name yields null, which is handled below; any exception from the
                // lookup gets the same warning box.
                form = Application.OpenForms[callParameters[0] as string];
            }
            catch
            {
                MessageBox.Show(String.Format("Формы {0} не существует!", callParameters[0]), "Ошибка",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            if (form == null)
            {
                MessageBox.Show(String.Format("Формы {0} не существует!", callParameters[0]), "Ошибка",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            switch (callParameters[1] as string)
            {
                case "v_navigator":
                    break;
                // The form is cast to FormMain, so these keys assume FORM names the main window;
                // another form type makes the cast throw here, outside any catch.
                case "mds_default":
                    ((SmartBudget.Forms.FormMain)form).ShowMDITabbed(false);
                    break;
                case "mds_tabbed":
                    ((SmartBudget.Forms.FormMain)form).ShowMDITabbed(true);
                    break;
                default:
                    break;
            }
            return null;
        }

        #endregion
    }

}

/*
 * Shows and edits a document's settings, optionally per user. One BackgroundWorker runs three
 * chained requests: the user list, then the document's settings rendered into propTree, then, each
 * time a propTree node is clicked, that setting's properties rendered into subPropTree. Each step
 * attaches its own DoWork and RunWorkerCompleted handlers before starting and detaches them in its
 * completion handler, so the next step can reuse the worker. The subPropTree selection stored in
 * m_selectedNode and m_selectedProperty drives the edit and reset actions. The resize and
 * show/hide handlers keep the two trees side by side and the description box at a third of the
 * height.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using KSCommon.Services;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Forms.Properties;
using Resources = LanvoNo.SmartBudget.Forms.Properties.Resources;
using LanvoNo.SmartBudget.KSCommon;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.Misc;

namespace LanvoNo.SmartBudget.Forms
{
    public partial class FormDocumentSettings : BoundsStorableForm
    {
        /// <summary>
        /// Width in pixels that propTree shrinks to when hidden; the restore formula also subtracts
        /// it.
        /// </summary>
        private const int m_minWidth = 30;

        /// <summary>
        /// Last propTree node whose properties were requested; clicking it again skips the reload
        /// unless the user was just changed.
        /// </summary>
        private UltraTreeNode m_prevClickNode;
        private DocumentSettingsUsers m_users;
        private DocSetting m_currentSetting;
        private DocumentSettings m_settings;

        /// <summary>
        /// Set by subPropTree_AfterSelect; while null, the edit and reset handlers return without
        /// doing anything.
        /// </summary>
        private Interfaces.IDocumentProperty m_selectedProperty;
        private UltraTreeNode m_selectedNode;

        /// <summary>
        /// Gate flags set only after the matching asynchronous load succeeds, so combobox and tree
        /// events raised earlier do nothing.
        /// </summary>
        private bool m_usersLoaded;
        private bool m_settingsLoaded;

        /// <summary>
        /// True while propTree is collapsed; the resize handler reapplies the collapse.
        /// </summary>
        private bool m_hideFlag;

        /// <summary>
        /// True only during usersComboBox_SelectedIndexChanged, so propTree_Click reloads the same
        /// node for the newly chosen user.
        /// </summary>
        private bool m_userChanged;
        private StatusBarManager m_statusmanager;


        public FormDocumentSettings(string doсCode)
        {
            
            ClientLogger.Debug("Создание экземпляра класса формы настроек");
            InitializeComponent();
            LoadBounds();

            m_settings = new DocumentSettings(doсCode);
            // The status bar manager receives IsBusy as a callback and can poll the worker state
            // through it.
            m_statusmanager = new StatusBarManager(statusBar, IsBusy);
        }

        private void FormDocumentSettings_Load(object sender, EventArgs e)
        {
            ClientLogger.Debug("Открытие формы настроек");
            // Stays disabled until a property has loaded that allows user selection.
            usersComboBox.Enabled = false;
            GetUsersAsync();
        }

        #region Working with server data

        /// <summary>
        /// First step of the chain. Its handlers must be removed in GetUsers_RunWorkerCompleted;
        /// otherwise the next RunWorkerAsync would also run GetUsers_DoWork.
        /// </summary>
        private void GetUsersAsync()
        {
            m_users = new DocumentSettingsUsers();
            bwGetData.DoWork += GetUsers_DoWork;
            bwGetData.RunWorkerCompleted += GetUsers_RunWorkerCompleted;
            bwGetData.RunWorkerAsync();

            m_statusmanager.StartProgress(Resources.ProgressDocumentSettingsUsers, false);
        }

        private void GetSettingsAsync()
        {
            // Called from the users completion handler; m_settings is passed as the worker
            // argument.
            bwGetData.DoWork += GetSettings_DoWork;
            bwGetData.RunWorkerCompleted += GetSettings_RunWorkerCompleted;
            bwGetData.RunWorkerAsync(m_settings);

            m_statusmanager.StartProgress(Resources.ProgressDocumentSettings, false);
        }

        private void GetPropertiesAsync(object data)
        {
            // data is the DocSetting taken from the clicked propTree node's Tag.
            bwGetData.DoWork += GetProperties_DoWork;
            bwGetData.RunWorkerCompleted += GetProperties_RunWorkerCompleted;
            bwGetData.RunWorkerAsync(data);
        }

        private void GetUsers_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                ClientLogger.Debug("Получаем список пользователей");
                e.Result = m_users.LoadUsers(m_settings.UseSelectsAsUsers);
            }
            catch (Exception exc)
            {
                ClientLogger.Error("Ошибка получения списка пользователей", exc);
                // Exceptions are turned into a ServerResult, so the completion handler reads
                // failure from Success rather than from e.Error.
                e.Result = (ServiceWrapper.GetResultObject(null, exc));
            }
        }

        private void GetUsers_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bwGetData.DoWork -= GetUsers_DoWork;
            bwGetData.RunWorkerCompleted -= GetUsers_RunWorkerCompleted;

            ServerResult serverRes = e.Result as ServerResult;

            // Any failure shows a message and closes the form, so nothing further in the chain
            // runs.
            if (e.Error != null || !serverRes.Success || !m_users.Loaded)
            {
                DocumentSettingsCommon.AlertAndClose(this, "Ошибка получения списка пользователей. " + serverRes.UserMessage);
                return;
            }

            if (e.Cancelled)
            {
                m_usersLoaded = false;
                return;
            }


            // Init fills the combobox while m_usersLoaded is still false, so its
            // SelectedIndexChanged and DrawItem handlers return early during filling.
            m_users.Init(usersComboBox);

            m_usersLoaded = true;

            GetSettingsAsync();
        }

        private void GetSettings_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                ClientLogger.Debug("Получаем настройки документа");
                DocumentSettings settings = e.Argument as DocumentSettings;
                ServerResult res = SettingsManager.LoadSettingsObject(settings);
                e.Result = res;
            }
            catch (Exception exc)
            {
                ClientLogger.Error("Ошибка получения настроек документа", exc);
                // A null result is treated as failure by GetSettings_RunWorkerCompleted.
                e.Result = null;
            }
        }

        private void GetSettings_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ServerResult serverRes = e.Result as ServerResult;

            bwGetData.DoWork -= GetSettings_DoWork;
            bwGetData.RunWorkerCompleted -= GetSettings_RunWorkerCompleted;

            if (e.Result == null || !serverRes.Success)
            {
                DocumentSettingsCommon.AlertAndClose(this, "Ошибка получения настроек. " + (serverRes != null ? serverRes.UserMessage : ""));
                return;
            }

            // RenderData fills propTree and returns false on failure, which leaves
            // m_settingsLoaded false and blocks the tree and toolbar handlers.
            if (m_settings.RenderData(propTree))
            {
                Text = string.Format("Настройки объекта - {0}", m_settings.DocumentName);
                m_settingsLoaded = true;

                if (!m_settings.IsAdminCurrentUser)
                {
                    // For a user who is not an administrator, the combobox is fixed to that user.
                    m_users.SelectCurrentUser();
                }

                usersComboBox.Enabled = false;

                if (m_settings.UseSelectsAsUsers)
                {
                    // Widens the combobox by 50 px to the left, keeping its right edge in place.
                    usersComboBox.Left -= 50;
                    usersComboBox.Width += 50;
                }
            }
            else
            {
                m_settingsLoaded = false;
                MessageBox.Show("Ошибка получения списка свойств", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void toolbarManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            Infragistics.Win.UltraWinToolbars.UltraToolbarsManager manager = sender as Infragistics.Win.UltraWinToolbars.UltraToolbarsManager;
            ToolBase tool = manager.ActiveTool;

            // Quit works even before the settings have loaded; every other tool needs loaded
            // settings and a selected subPropTree node.
            if (tool.Key == "quitButton")
            {
                quitButton_Click(null, null);
                return;
            }

            if (!m_settingsLoaded)
            {
                MessageBox.Show("Выберите свойство", "Внимание", MessageBoxButtons.OK);
                return;
            }
            if (m_selectedNode == null) return;

            switch (tool.Key)
            {
                case "editButton":
                    // Editing goes through the same handler as a double-click.
                    if (m_selectedNode != null) subPropTree_MouseDoubleClick(null, null);
                    break;
                case "undoButton":
                    ResetUserProperty();
                    break;
                case "userPropButton":
                    ResetPropertyForAll();
                    break;
                default:
                    break;
            }

        }

        private void quitButton_Click(object sender, EventArgs e)
        {
            ClientLogger.Debug("Закрытие формы настроек");
            Close();
        }

        #endregion

        /// <summary>
        /// Requests the properties of the clicked setting. Both propTree and the combobox are
        /// disabled during the request; propTree is re-enabled on completion, and the combobox only
        /// if the loaded setting allows user selection.
        /// </summary>
        private void propTree_Click(object sender, EventArgs e)
        {
            UltraTreeNode node = propTree.ActiveNode;

            if (!m_settingsLoaded || node == null || (node == m_prevClickNode && !m_userChanged))
            {
                return;
            }

            subPropTree.Nodes.Clear();
            propTree.Enabled = false;
            usersComboBox.Enabled = false;

            ClientLogger.Debug("Запрос параметров свойства");
            m_currentSetting = node.Tag as DocSetting;
            // Gives the setting the users object before it is handed to the worker.
            m_currentSetting.SetUsers(m_users);
            GetPropertiesAsync(node.Tag);

            m_statusmanager.StartProgress(Resources.ProgressDocumentSettingsProperties, false);

            // Update control state only if choosen property was changed
            m_prevClickNode = node;
            // Clears the selection so toolbar actions do nothing until a node of the new
            // subPropTree is selected.
            m_selectedProperty = null;
        }

        private void GetProperties_DoWork(object sender, DoWorkEventArgs e)
        {
            DocSetting setting = e.Argument as DocSetting;
            try
            {
                ServerResult res = SettingsManager.LoadSettingsObject(setting);
                e.Result = res;
            }
            catch (Exception exc)
            {
                ClientLogger.Error("Ошибка получения свойств.", exc);
                e.Result = (ServiceWrapper.GetResultObject(null, exc));
            }
        }

        private void GetProperties_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ServerResult serverRes = e.Result as ServerResult;

            propTree.Enabled = true;

            bwGetData.DoWork -= GetProperties_DoWork;
            bwGetData.RunWorkerCompleted -= GetProperties_RunWorkerCompleted;

            // ShowErrMsg returns true when it has reported an error.
            if (Utils.ShowErrMsg(serverRes, "Ошибка получения свойств. "))
            {
                return;
            }

            // Получаем свойство. Тип не важен. В дальнейших методах разберемся.
            DocSetting setting = (serverRes as ServerQueryResult).Data as DocSetting;

            // The result code chooses the message: 0 shows an error, 2 shows that no properties
            // are set, and any other value shows nothing.
            int res = setting.RenderData(subPropTree);

            usersComboBox.Enabled = (setting.AllowUserSelect && m_settings.IsAdminCurrentUser);

            if (res == 0)
            {
                MessageBox.Show(string.Format("Ошибка получения свойств. {0}", serverRes.UserMessage), "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (res == 2)
                MessageBox.Show("Свойства не заданы!", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Hides or shows the settings tree
        /// </summary>
        private void showHideButton_Click(object sender, EventArgs e)
        {
            // With the sizes from InitializeComponent, hiding gives deltaWidth = 313 - 30 = 283,
            // so propTree becomes 30 and subPropTree becomes 596 wide at left 35. Showing gives
            // (596 + 30) / 2 = 313 for both trees and moves subPropTree back to left 318.
            int deltaWidth;

            m_hideFlag = !m_hideFlag;

            if (m_hideFlag)
            {
                deltaWidth = propTree.Width - m_minWidth;

                propTree.Width = m_minWidth;
                subPropTree.Width += deltaWidth;
                subPropTree.Left -= deltaWidth;

                showHideButton.Text = ">>";
            }
            else
            {
                int new_width = (subPropTree.Width + m_minWidth) / 2;

                propTree.Width = new_width;
                subPropTree.Width = new_width;
                subPropTree.Left += new_width - m_minWidth;

                showHideButton.Text = "<<";
            }
        }

        /// <summary>
        /// The flag is raised only around the call so that propTree_Click skips its same-node check
        /// once and reloads for the new user.
        /// </summary>
        private void usersComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_usersLoaded)
            {
                return;
            }
            m_users.ComboIndexChanged();
            m_userChanged = true;
            propTree_Click(sender, e);
            m_userChanged = false;
        }

        /// <summary>
        /// Shared by double-click, the Enter key and the edit tool, which all pass null arguments.
        /// When EditProperty returns false, the node text is left unchanged.
        /// </summary>
        private void subPropTree_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (m_selectedProperty == null) return;

            if (!m_currentSetting.EditProperty(m_selectedProperty))
                return;

            // A blank display value is shown as the undefined-state text instead.
            if (m_selectedProperty.DisplayValue.Trim() != "")
                m_selectedNode.Text = m_selectedProperty.DisplayValue;
            else
                m_selectedNode.Text = DocumentSettingsCommon.GetUndefinedState();

            // Refreshes the description box and the toolbar button states for the edited node.
            subPropTree_AfterSelect(null, null);
        }

        private void ResetUserProperty()
        {
            if (m_selectedProperty == null)
                return;

            // The node text is updated only when no error was reported.
            if (!Utils.ShowErrMsg(m_currentSetting.ResetProperty(m_selectedProperty), "Ошибка сброса пользовательской настройки. "))
            {
                m_selectedNode.Text = m_selectedProperty.DisplayValue;
            }
        }

        private void ResetPropertyForAll()
        {
            if (m_selectedProperty == null)
                return;

            // Unlike the per-user reset, this leaves the node text unchanged.
            Utils.ShowErrMsg(m_currentSetting.ResetPropertyForAll(m_selectedProperty), "Ошибка сброса настройки для всех пользователей. ");
        }

        private void FormDocumentSettings_KeyPress(object sender, KeyPressEventArgs e)
        {
            // 27 is the Escape character; KeyPreview lets the form see it before any child
            // control.
            if (e.KeyChar == 27)
            {
                e.Handled = true;
                Close();
            }
        }

        /// <summary>
        /// Returns false once the status bar is disposed, so polling after close does not report
        /// the worker as busy.
        /// </summary>
        private bool IsBusy()
        {
            if (statusBar == null || statusBar.IsDisposed) return false;
            else return bwGetData.IsBusy;
        }

        private void FormDocumentSettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveBounds();
        }

        /// <summary>
        /// With the sizes from InitializeComponent, the right edge is 318 + 313 = 631, so propTree
        /// gets (631 - 3) / 2 - 1 = 313 and subPropTree starts at 318. For height, the box bottom
        /// 388 minus tree top 32 gives 356 / 3 - 1 = 117, so the trees get 234 and the box gets 117
        /// at top 271.
        /// </summary>
        private void FormDocumentSettings_Resize(object sender, EventArgs e)
        {
            // Make center in middle
            propTree.Width = ((subPropTree.Left + subPropTree.Width) - propTree.Left) / 2 - 1;

            subPropTree.Left = subPropTree.Left + subPropTree.Width - propTree.Width;
            subPropTree.Width = propTree.Width;

            if (subPropTree.Left + subPropTree.Width > this.Width)
            {
                // Keeps subPropTree inside the form width with a 9 px margin.
                subPropTree.Width = this.Width - subPropTree.Left - 9;// 8 + 1;             
            }
            // Make description and tree's heights eq
            int newH = (displayBox.Top + displayBox.Height - propTree.Top) / 3 - 1;

            displayBox.Top = displayBox.Top + displayBox.Height - newH;
            displayBox.Height = newH;

            propTree.Height = 2 * newH;
            subPropTree.Height = 2 * newH;

            // Roll back the hiding of settings
            if (m_hideFlag)
            {
                // The widths were recomputed as if expanded, so the flag is cleared and the toggle
                // sets it again and collapses propTree.
                m_hideFlag = false;
                showHideButton_Click(sender, e);
            }
        }

        private void subPropTree_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                // Enter edits the selected property, the same as a double-click.
                case (char)13:
                    subPropTree_MouseDoubleClick(null, null);
                    break;
                default: break;
            }
        }

        private void usersComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (!m_usersLoaded)
            {
                return;
            }
            int n = e.Index;

            // A negative index, such as -1 when nothing is selected, is drawn as item 0.
            n = n < 0 ? 0 : n;
            // A 4x4 black square marks users who have their own value for the current setting; the
            // text is shifted right by 7 px to leave room for it.
            if (m_currentSetting != null && m_currentSetting.HasUserValues(usersComboBox.Items[n]))
            {
                Rectangle rectangle = new Rectangle(2, e.Bounds.Top + 5, 4, 4);
                e.Graphics.FillRectangle(new SolidBrush(Color.Black), rectangle);
            }

            Font font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
            String text = usersComboBox.Items[n].ToString();
            e.Graphics.DrawString(text, font, Brushes.Black, new RectangleF(e.Bounds.X + 4 + 3, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
        }

        private void subPropTree_AfterSelect(object sender, SelectEventArgs e)
        {
            if (!m_settingsLoaded)
            {
                m_selectedProperty = null;
                return;
            }

            if (subPropTree.ActiveNode != null)
            {
                m_selectedNode = subPropTree.ActiveNode;
                m_selectedProperty = subPropTree.ActiveNode.Tag as Interfaces.IDocumentProperty;
                displayBox.Text = subPropTree.ActiveNode.Text;
            }
            else
            {
                m_selectedProperty = null;
            }

            // Undo is enabled only for a user-level property. Reset-for-all is enabled only when
            // the combobox's current uid is "NULL" and the property allows it.
            toolbarManager.Tools["undoButton"].SharedProps.Enabled = (m_selectedProperty != null && m_selectedProperty.IsUserProperty);
            toolbarManager.Tools["userPropButton"].SharedProps.Enabled = (m_selectedProperty != null && m_users.CurrentUid == "NULL" && m_selectedProperty.AllowResetAll);
        }
    }
}

namespace LanvoNo.SmartBudget.Forms
{
    partial class FormDocumentSettings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDocumentSettings));
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("UltraToolbar1");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editButton");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("undoButton");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("userPropButton");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("quitButton");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("undoButton");
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("userPropButton");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("quitButton");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editButton");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            this.propTree = new Infragistics.Win.UltraWinTree.UltraTree();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.FormDocumentSettings_Fill_Panel = new System.Windows.Forms.Panel();
            this.quitButton = new Infragistics.Win.Misc.UltraButton();
            this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            this.displayBox = new System.Windows.Forms.RichTextBox();
            this.showHideButton = new Infragistics.Win.Misc.UltraButton();
            this.usersComboBox = new System.Windows.Forms.ComboBox();
            this.subPropTree = new Infragistics.Win.UltraWinTree.UltraTree();
            this.toolbarManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._FormDocumentSettings_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormDocumentSettings_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormDocumentSettings_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormDocumentSettings_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.bwGetData = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.propTree)).BeginInit();
            this.FormDocumentSettings_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.subPropTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarManager)).BeginInit();
            this.SuspendLayout();
            // 
            // propTree
            // 
            this.propTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.propTree.ImageList = this.imageList;
            this.propTree.Location = new System.Drawing.Point(3, 32);
            this.propTree.Name = "propTree";
            this.propTree.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.propTree.Size = new System.Drawing.Size(313, 245);
            this.propTree.TabIndex = 0;
            this.propTree.Click += new System.EventHandler(this.propTree_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "document.ico");
            this.imageList.Images.SetKeyName(1, "Document_field.ico");
            this.imageList.Images.SetKeyName(2, "exit.ico");
            this.imageList.Images.SetKeyName(3, "edit.ico");
            this.imageList.Images.SetKeyName(4, "Undo.ico");
            this.imageList.Images.SetKeyName(5, "user_a.ico");
            this.imageList.Images.SetKeyName(6, "user_groups.ico");
            this.imageList.Images.SetKeyName(7, "user_groups_all.ico");
            // 
            // FormDocumentSettings_Fill_Panel
            // 
            this.FormDocumentSettings_Fill_Panel.Controls.Add(this.quitButton);
            this.FormDocumentSettings_Fill_Panel.Controls.Add(this.statusBar);
            this.FormDocumentSettings_Fill_Panel.Controls.Add(this.displayBox);
            this.FormDocumentSettings_Fill_Panel.Controls.Add(this.showHideButton);
            this.FormDocumentSettings_Fill_Panel.Controls.Add(this.usersComboBox);
            this.FormDocumentSettings_Fill_Panel.Controls.Add(this.subPropTree);
            this.FormDocumentSettings_Fill_Panel.Controls.Add(this.propTree);
            this.FormDocumentSettings_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormDocumentSettings_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FormDocumentSettings_Fill_Panel.Location = new System.Drawing.Point(0, 26);
            this.FormDocumentSettings_Fill_Panel.Name = "FormDocumentSettings_Fill_Panel";
            this.FormDocumentSettings_Fill_Panel.Size = new System.Drawing.Size(640, 449);
            this.FormDocumentSettings_Fill_Panel.TabIndex = 0;
            // 
            // quitButton
            // 
            this.quitButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.quitButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
            this.quitButton.Location = new System.Drawing.Point(545, 394);
            this.quitButton.Name = "quitButton";
            this.quitButton.Size = new System.Drawing.Size(77, 23);
            this.quitButton.TabIndex = 27;
            this.quitButton.Tag = "";
            this.quitButton.Text = "&Выход";
            this.quitButton.Click += new System.EventHandler(this.quitButton_Click);
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 426);
            this.statusBar.Name = "statusBar";
            ultraStatusPanel1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
            ultraStatusPanel1.WrapText = Infragistics.Win.DefaultableBoolean.False;
            ultraStatusPanel2.ProgressBarInfo.Label = "Кэширование";
            ultraStatusPanel2.ProgressBarInfo.Maximum = 500;
            ultraStatusPanel2.ProgressBarInfo.SegmentWidth = 1;
            ultraStatusPanel2.ProgressBarInfo.Value = 50;
            ultraStatusPanel2.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.Progress;
            ultraStatusPanel2.Width = 300;
            ultraStatusPanel3.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
            ultraStatusPanel3.ToolTipText = "Расчетный период";
            ultraStatusPanel3.WrapText = Infragistics.Win.DefaultableBoolean.False;
            this.statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            ultraStatusPanel1,
            ultraStatusPanel2,
            ultraStatusPanel3});
            this.statusBar.Size = new System.Drawing.Size(640, 23);
            this.statusBar.TabIndex = 8;
            this.statusBar.Text = "ultraStatusBar1";
            this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2003;
            // 
            // displayBox
            // 
            this.displayBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.displayBox.Location = new System.Drawing.Point(2, 278);
            this.displayBox.Name = "displayBox";
            this.displayBox.ReadOnly = true;
            this.displayBox.Size = new System.Drawing.Size(628, 110);
            this.displayBox.TabIndex = 7;
            this.displayBox.Text = "";
            // 
            // showHideButton
            // 
            this.showHideButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.showHideButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.showHideButton.Location = new System.Drawing.Point(2, 9);
            this.showHideButton.Name = "showHideButton";
            this.showHideButton.Size = new System.Drawing.Size(28, 20);
            this.showHideButton.TabIndex = 6;
            this.showHideButton.Text = "<<";
            this.showHideButton.Click += new System.EventHandler(this.showHideButton_Click);
            // 
            // usersComboBox
            // 
            this.usersComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.usersComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.usersComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.usersComboBox.FormattingEnabled = true;
            this.usersComboBox.Location = new System.Drawing.Point(430, 6);
            this.usersComboBox.Name = "usersComboBox";
            this.usersComboBox.Size = new System.Drawing.Size(192, 21);
            this.usersComboBox.Sorted = true;
            this.usersComboBox.TabIndex = 5;
            this.usersComboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.usersComboBox_DrawItem);
            this.usersComboBox.SelectedIndexChanged += new System.EventHandler(this.usersComboBox_SelectedIndexChanged);
            // 
            // subPropTree
            // 
            this.subPropTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.subPropTree.Location = new System.Drawing.Point(318, 32);
            this.subPropTree.Name = "subPropTree";
            _override1.Multiline = Infragistics.Win.DefaultableBoolean.False;
            _override1.ShowEditorButtons = Infragistics.Win.UltraWinTree.ShowEditorButtons.Always;
            _override1.UseEditor = Infragistics.Win.DefaultableBoolean.True;
            this.subPropTree.Override = _override1;
            this.subPropTree.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.subPropTree.Size = new System.Drawing.Size(313, 245);
            this.subPropTree.TabIndex = 1;
            this.subPropTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.subPropTree_AfterSelect);
            this.subPropTree.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.subPropTree_KeyPress);
            this.subPropTree.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.subPropTree_MouseDoubleClick);
            // 
            // toolbarManager
            // 
            this.toolbarManager.DesignerFlags = 1;
            this.toolbarManager.DockWithinContainer = this;
            this.toolbarManager.ImageListSmall = this.imageList;
            this.toolbarManager.LockToolbars = true;
            this.toolbarManager.MenuAnimationStyle = Infragistics.Win.UltraWinToolbars.MenuAnimationStyle.Slide;
            this.toolbarManager.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.toolbarManager.ShowFullMenusDelay = 500;
            this.toolbarManager.ShowQuickCustomizeButton = false;
            this.toolbarManager.ShowShortcutsInToolTips = true;
            this.toolbarManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.FloatingSize = new System.Drawing.Size(166, 22);
            buttonTool1.InstanceProps.IsFirstInGroup = true;
            buttonTool4.InstanceProps.IsFirstInGroup = true;
            ultraToolbar1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1,
            buttonTool2,
            buttonTool3,
            buttonTool4});
            this.toolbarManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            this.toolbarManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarManager.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarManager.ToolbarSettings.UseLargeImages = Infragistics.Win.DefaultableBoolean.False;
            buttonTool5.SharedProps.AccessibleName = "UndoButton";
            appearance1.Image = "Undo.ico";
            buttonTool5.SharedProps.AppearancesSmall.Appearance = appearance1;
            buttonTool5.SharedProps.Caption = "По умолчанию";
            buttonTool5.SharedProps.Enabled = false;
            buttonTool5.SharedProps.ToolTipText = "По умолчанию";
            appearance2.Image = "user_groups_all.ico";
            buttonTool6.SharedProps.AppearancesSmall.Appearance = appearance2;
            buttonTool6.SharedProps.Caption = "Сброс назначения настройки для всех пользователей";
            buttonTool6.SharedProps.Enabled = false;
            buttonTool6.SharedProps.ToolTipText = "Сброс значения настройки для всех пользователей";
            appearance3.Image = "exit.ico";
            buttonTool7.SharedProps.AppearancesSmall.Appearance = appearance3;
            buttonTool7.SharedProps.Caption = "Выход";
            buttonTool7.SharedProps.ToolTipText = "Выход";
            appearance4.Image = "edit.ico";
            buttonTool8.SharedProps.AppearancesSmall.Appearance = appearance4;
            buttonTool8.SharedProps.Caption = "Изменить";
            buttonTool8.SharedProps.ToolTipText = "Изменить";
            this.toolbarManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool5,
            buttonTool6,
            buttonTool7,
            buttonTool8});
            this.toolbarManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarManager_ToolClick);
            // 
            // _FormDocumentSettings_Toolbars_Dock_Area_Left
            // 
            this._FormDocumentSettings_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormDocumentSettings_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FormDocumentSettings_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FormDocumentSettings_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormDocumentSettings_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 26);
            this._FormDocumentSettings_Toolbars_Dock_Area_Left.Name = "_FormDocumentSettings_Toolbars_Dock_Area_Left";
            this._FormDocumentSettings_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 449);
            this._FormDocumentSettings_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarManager;
            // 
            // _FormDocumentSettings_Toolbars_Dock_Area_Right
            // 
            this._FormDocumentSettings_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormDocumentSettings_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FormDocumentSettings_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FormDocumentSettings_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormDocumentSettings_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(640, 26);
            this._FormDocumentSettings_Toolbars_Dock_Area_Right.Name = "_FormDocumentSettings_Toolbars_Dock_Area_Right";
            this._FormDocumentSettings_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 449);
            this._FormDocumentSettings_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarManager;
            // 
            // _FormDocumentSettings_Toolbars_Dock_Area_Top
            // 
            this._FormDocumentSettings_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormDocumentSettings_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FormDocumentSettings_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._FormDocumentSettings_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormDocumentSettings_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._FormDocumentSettings_Toolbars_Dock_Area_Top.Name = "_FormDocumentSettings_Toolbars_Dock_Area_Top";
            this._FormDocumentSettings_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(640, 26);
            this._FormDocumentSettings_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarManager;
            // 
            // _FormDocumentSettings_Toolbars_Dock_Area_Bottom
            // 
            this._FormDocumentSettings_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormDocumentSettings_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FormDocumentSettings_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FormDocumentSettings_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormDocumentSettings_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 475);
            this._FormDocumentSettings_Toolbars_Dock_Area_Bottom.Name = "_FormDocumentSettings_Toolbars_Dock_Area_Bottom";
            this._FormDocumentSettings_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(640, 0);
            this._FormDocumentSettings_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarManager;
            // 
            // FormDocumentSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 475);
            this.Controls.Add(this.FormDocumentSettings_Fill_Panel);
            this.Controls.Add(this._FormDocumentSettings_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormDocumentSettings_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormDocumentSettings_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FormDocumentSettings_Toolbars_Dock_Area_Bottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(640, 475);
            this.Name = "FormDocumentSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Настройки объекта";
            this.Resize += new System.EventHandler(this.FormDocumentSettings_Resize);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FormDocumentSettings_KeyPress);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDocumentSettings_FormClosing);
            this.Load += new System.EventHandler(this.FormDocumentSettings_Load);
            ((System.ComponentModel.ISupportInitialize)(this.propTree)).EndInit();
            this.FormDocumentSettings_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.subPropTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarManager)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.UltraWinTree.UltraTree propTree;
        private System.Windows.Forms.Panel FormDocumentSettings_Fill_Panel;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormDocumentSettings_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormDocumentSettings_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormDocumentSettings_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormDocumentSettings_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinTree.UltraTree subPropTree;
        private System.Windows.Forms.ComboBox usersComboBox;
        private Infragistics.Win.Misc.UltraButton showHideButton;
        private System.Windows.Forms.RichTextBox displayBox;
        private System.Windows.Forms.ImageList imageList;
        private Infragistics.Win.UltraWinStatusBar.UltraStatusBar statusBar;
        private Infragistics.Win.Misc.UltraButton quitButton;
        private System.ComponentModel.BackgroundWorker bwGetData;
    }
}

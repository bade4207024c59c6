namespace LanvoNo.SmartBudget.Forms
{
    partial class FormEDE
    {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel statusBarPanelTask = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel statusBarPanelProgress = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel pnDecreeDate = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinToolbars.UltraToolbar tbXLSWord = new Infragistics.Win.UltraWinToolbars.UltraToolbar("UltraToolbar");
            Infragistics.Win.UltraWinToolbars.ButtonTool tSave = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSave");
            Infragistics.Win.UltraWinToolbars.ButtonTool tPrint = new Infragistics.Win.UltraWinToolbars.ButtonTool("btPrint");
            Infragistics.Win.UltraWinToolbars.ButtonTool tExcel = new Infragistics.Win.UltraWinToolbars.ButtonTool("btExcel");
            Infragistics.Win.UltraWinToolbars.ButtonTool tWord = new Infragistics.Win.UltraWinToolbars.ButtonTool("btWord");
            Infragistics.Win.UltraWinToolbars.ButtonTool tExit = new Infragistics.Win.UltraWinToolbars.ButtonTool("btExit");
            Infragistics.Win.UltraWinToolbars.ButtonTool bt1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btExcel");
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool bt2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btWord");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool bt3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSave");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool bt = new Infragistics.Win.UltraWinToolbars.ButtonTool("btPrint");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool bt4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btExit");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanvoNo.SmartBudget.Forms.FormEDE));
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ubInvertSelection = new Infragistics.Win.Misc.UltraButton();
            this.ubUncheckAll = new Infragistics.Win.Misc.UltraButton();
            this.ubCheckAll = new Infragistics.Win.Misc.UltraButton();
            this.ubOK = new Infragistics.Win.Misc.UltraButton();
            this.ultraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ubClose = new Infragistics.Win.Misc.UltraButton();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            this.ultraGridExcelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
            this.ultraTabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._FormEDE_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormEDE_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormEDE_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormEDE_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.saveDialog = new System.Windows.Forms.SaveFileDialog();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl)).BeginInit();
            this.ultraTabControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.ubInvertSelection);
            this.ultraTabPageControl1.Controls.Add(this.ubUncheckAll);
            this.ultraTabPageControl1.Controls.Add(this.ubCheckAll);
            this.ultraTabPageControl1.Controls.Add(this.ubOK);
            this.ultraTabPageControl1.Controls.Add(this.ultraGrid);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(0, 0);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(692, 427);
            // 
            // ubInvertSelection
            // 
            this.ubInvertSelection.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)); 
            this.ubInvertSelection.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
            this.ubInvertSelection.Location = new System.Drawing.Point(118, 398);
            this.ubInvertSelection.Name = "ubInvertSelection";
            this.ubInvertSelection.Size = new System.Drawing.Size(100, 23);
            this.ubInvertSelection.TabIndex = 15;
            this.ubInvertSelection.Text = "Инвертировать";
            this.ubInvertSelection.Click += new System.EventHandler(this.ubInvertSelection_Click);
            // 
            // ubUncheckAll
            // 
            this.ubUncheckAll.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)); 
            this.ubUncheckAll.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
            this.ubUncheckAll.Location = new System.Drawing.Point(224, 398);
            this.ubUncheckAll.Name = "ubUncheckAll";
            this.ubUncheckAll.Size = new System.Drawing.Size(100, 23);
            this.ubUncheckAll.TabIndex = 14;
            this.ubUncheckAll.Text = "Сбросить";
            this.ubUncheckAll.Click += new System.EventHandler(this.ubUncheckAll_Click);
            // 
            // ubCheckAll
            // 
            this.ubCheckAll.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)); 
            this.ubCheckAll.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
            this.ubCheckAll.Location = new System.Drawing.Point(12, 398);
            this.ubCheckAll.Name = "ubCheckAll";
            this.ubCheckAll.Size = new System.Drawing.Size(100, 23);
            this.ubCheckAll.TabIndex = 13;
            this.ubCheckAll.Tag = "";
            this.ubCheckAll.Text = "Выделить все";
            this.ubCheckAll.Click += new System.EventHandler(this.ubCheckAll_Click);
            // 
            // ubOK
            // 
            this.ubOK.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)); 
            this.ubOK.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
            this.ubOK.Location = new System.Drawing.Point(605, 398);
            this.ubOK.Name = "ubOK";
            this.ubOK.Size = new System.Drawing.Size(75, 23);
            this.ubOK.TabIndex = 12;
            this.ubOK.Text = "OK";
            this.ubOK.Click += new System.EventHandler(this.ubOK_Click);
            // 
            // ultraGrid
            // 
            this.ultraGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            this.ultraGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.ultraGrid.Location = new System.Drawing.Point(0, 0);
            this.ultraGrid.Name = "ultraGrid";
            this.ultraGrid.Size = new System.Drawing.Size(692, 392);
            this.ultraGrid.TabIndex = 0;
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.ubClose);
            this.ultraTabPageControl2.Controls.Add(this.webBrowser);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(692, 427);
            // 
            // ubClose
            // 
            this.ubClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubClose.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
            this.ubClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ubClose.Location = new System.Drawing.Point(705, 446);
            this.ubClose.Name = "ubClose";
            this.ubClose.Size = new System.Drawing.Size(75, 23);
            this.ubClose.TabIndex = 13;
            this.ubClose.Text = "Закрыть";
            this.ubClose.Click += new System.EventHandler(this.ubClose_Click);
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(692, 427);
            this.webBrowser.TabIndex = 0;
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 450);
            this.statusBar.Name = "statusBar";
            statusBarPanelTask.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
            statusBarPanelProgress.ProgressBarInfo.Maximum = 500;
            statusBarPanelProgress.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.ProgressBar;
            statusBarPanelProgress.Width = 300;
            pnDecreeDate.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
            pnDecreeDate.ToolTipText = "Расчетный период";
            pnDecreeDate.WrapText = Infragistics.Win.DefaultableBoolean.False;
            this.statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {statusBarPanelTask,
            statusBarPanelProgress,
            pnDecreeDate});
            this.statusBar.Size = new System.Drawing.Size(692, 23);
            this.statusBar.TabIndex = 7;
            this.statusBar.Text = "ultraStatusBar1";
            this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2007;
            // 
            // ultraTabControl
            // 
            this.ultraTabControl.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl.Controls.Add(this.ultraTabPageControl2);
            this.ultraTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabControl.Location = new System.Drawing.Point(0, 23);
            this.ultraTabControl.Name = "ultraTabControl";
            this.ultraTabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabControl.ShowTabListButton = Infragistics.Win.DefaultableBoolean.False;
            this.ultraTabControl.Size = new System.Drawing.Size(692, 427);
            this.ultraTabControl.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.VisualStudio2005;
            this.ultraTabControl.TabIndex = 12;
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "tab1";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "tab2";
            this.ultraTabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(692, 427);
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 1;
            this.toolbarsManager.DockWithinContainer = this;
            this.toolbarsManager.LockToolbars = true;
            this.toolbarsManager.ShowFullMenusDelay = 500;
            tbXLSWord.DockedColumn = 0;
            tbXLSWord.DockedRow = 0;
            tbXLSWord.Text = "UltraToolbar";
            tbXLSWord.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            tSave,
            tPrint,
            tExcel,
            tWord,
            tExit});
            this.toolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            tbXLSWord});
            this.toolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.True;
            appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
            bt1.SharedProps.AppearancesSmall.Appearance = appearance1;
            bt1.SharedProps.Caption = "Преобразовать в MS Excel";
            bt1.SharedProps.CustomizerCaption = "Преобразовать в MS Excel";
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            bt2.SharedProps.AppearancesSmall.Appearance = appearance2;
            bt2.SharedProps.Caption = "Преобразовать в MS Word";
            bt2.SharedProps.CustomizerCaption = "Преобразовать в MS Word";
            appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
            bt3.SharedProps.AppearancesSmall.Appearance = appearance3;
            bt3.SharedProps.Caption = "Сохранить";
            bt3.SharedProps.CustomizerCaption = "Сохранить";
            appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
            bt.SharedProps.AppearancesSmall.Appearance = appearance4;
            bt.SharedProps.Caption = "Печать";
            appearance5.Image = ((object)(resources.GetObject("appearance5.Image")));
            bt4.SharedProps.AppearancesSmall.Appearance = appearance5;
            bt4.SharedProps.Caption = "Выход";
            bt4.SharedProps.CustomizerCaption = "Выход";
            this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            bt1,
            bt2,
            bt3,
            bt,
            bt4});
            this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
            // 
            // _FormEDE_Toolbars_Dock_Area_Left
            // 
            this._FormEDE_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormEDE_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._FormEDE_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FormEDE_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormEDE_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._FormEDE_Toolbars_Dock_Area_Left.Name = "_FormEDE_Toolbars_Dock_Area_Left";
            this._FormEDE_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 427);
            this._FormEDE_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // _FormEDE_Toolbars_Dock_Area_Right
            // 
            this._FormEDE_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormEDE_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._FormEDE_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FormEDE_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormEDE_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(692, 23);
            this._FormEDE_Toolbars_Dock_Area_Right.Name = "_FormEDE_Toolbars_Dock_Area_Right";
            this._FormEDE_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 427);
            this._FormEDE_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _FormEDE_Toolbars_Dock_Area_Top
            // 
            this._FormEDE_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormEDE_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._FormEDE_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._FormEDE_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormEDE_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._FormEDE_Toolbars_Dock_Area_Top.Name = "_FormEDE_Toolbars_Dock_Area_Top";
            this._FormEDE_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(692, 23);
            this._FormEDE_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _FormEDE_Toolbars_Dock_Area_Bottom
            // 
            this._FormEDE_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormEDE_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._FormEDE_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FormEDE_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormEDE_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 450);
            this._FormEDE_Toolbars_Dock_Area_Bottom.Name = "_FormEDE_Toolbars_Dock_Area_Bottom";
            this._FormEDE_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(692, 0);
            this._FormEDE_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // saveDialog
            // 
            this.saveDialog.DefaultExt = "html";
            this.saveDialog.Filter = "Html страница|*.html";
            this.saveDialog.Title = "Сохранить протокол";
            // 
            // FormEDE
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ubClose;
            this.ClientSize = new System.Drawing.Size(692, 473);
            this.Controls.Add(this.ultraTabControl);
            this.Controls.Add(this._FormEDE_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormEDE_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormEDE_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FormEDE_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this.statusBar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(500, 200);
            this.Name = "FormEDE";
            this.Text = "Электронный прием";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormEDE_FormClosing);
            this.Load += new System.EventHandler(this.FormEDE_Load);
            this.ultraTabPageControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl)).EndInit();
            this.ultraTabControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        internal Infragistics.Win.UltraWinStatusBar.UltraStatusBar statusBar;
        private Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter ultraGridExcelExporter;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid;
        private System.Windows.Forms.WebBrowser webBrowser;
        private Infragistics.Win.Misc.UltraButton ubInvertSelection;
        private Infragistics.Win.Misc.UltraButton ubUncheckAll;
        private Infragistics.Win.Misc.UltraButton ubCheckAll;
        private Infragistics.Win.Misc.UltraButton ubOK;
        private Infragistics.Win.Misc.UltraButton ubClose;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarsManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormEDE_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormEDE_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormEDE_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormEDE_Toolbars_Dock_Area_Bottom;
        private System.Windows.Forms.SaveFileDialog saveDialog;
    }
}

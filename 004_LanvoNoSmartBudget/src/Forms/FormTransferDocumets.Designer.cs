using LanvoNo.SmartBudget.Forms.Properties;

namespace LanvoNo.SmartBudget.Forms
{
	partial class FormTransferDocumets
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("UltraToolbar");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSave");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btPrint");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btExcel");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btWord");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btExit");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btExcel");
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btWord");
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btSave");
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btPrint");
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btExit");
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTransferDocumets));
			this.bwSaveDocument = new System.ComponentModel.BackgroundWorker();
			this.ultraDataSource = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
			this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
			this.ultraToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._FormTransferDocumets_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FormTransferDocumets_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FormTransferDocumets_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FormTransferDocumets_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.ubClose = new Infragistics.Win.Misc.UltraButton();
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.ultraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.tabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.TabPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.TabPage2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.controlWebBrowser = new System.Windows.Forms.WebBrowser();
			this.saveWebBrowser = new System.Windows.Forms.WebBrowser();
			((System.ComponentModel.ISupportInitialize)(this.ultraDataSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).BeginInit();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
			this.tabControl.SuspendLayout();
			this.TabPage1.SuspendLayout();
			this.TabPage2.SuspendLayout();
			this.SuspendLayout();
			// 
			// bwSaveDocument
			// 
			this.bwSaveDocument.WorkerSupportsCancellation = true;
			this.bwSaveDocument.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwSaveDocument_DoWork);
			this.bwSaveDocument.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwSaveDocument_RunWorkerCompleted);
			// 
			// ultraDataSource
			// 
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 580);
			this.statusBar.Name = "statusBar";
			ultraStatusPanel1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
			ultraStatusPanel2.ProgressBarInfo.Maximum = 500;
			ultraStatusPanel2.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.ProgressBar;
			ultraStatusPanel2.Width = 300;
			ultraStatusPanel3.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
			ultraStatusPanel3.ToolTipText = "Расчетный период";
			ultraStatusPanel3.WrapText = Infragistics.Win.DefaultableBoolean.False;
			this.statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            ultraStatusPanel1,
            ultraStatusPanel2,
            ultraStatusPanel3});
			this.statusBar.Size = new System.Drawing.Size(792, 23);
			this.statusBar.TabIndex = 13;
			this.statusBar.Text = "ultraStatusBar1";
			this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2007;
			// 
			// ultraToolbarsManager
			// 
			this.ultraToolbarsManager.DesignerFlags = 1;
			this.ultraToolbarsManager.DockWithinContainer = this;
			this.ultraToolbarsManager.LockToolbars = true;
			this.ultraToolbarsManager.Office2007UICompatibility = false;
			this.ultraToolbarsManager.ShowFullMenusDelay = 500;
			ultraToolbar1.DockedColumn = 0;
			ultraToolbar1.DockedRow = 0;
			ultraToolbar1.Text = "UltraToolbar";
			ultraToolbar1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool11,
            buttonTool12,
            buttonTool13,
            buttonTool14,
            buttonTool15});
			this.ultraToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
			this.ultraToolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			this.ultraToolbarsManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			this.ultraToolbarsManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			this.ultraToolbarsManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			this.ultraToolbarsManager.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
			this.ultraToolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			this.ultraToolbarsManager.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.True;
			appearance13.Image = ((object)(resources.GetObject("appearance13.Image")));
			buttonTool9.SharedProps.AppearancesSmall.Appearance = appearance13;
			buttonTool9.SharedProps.Caption = "Преобразовать в MS Excel";
			buttonTool9.SharedProps.CustomizerCaption = "Преобразовать в MS Excel";
			appearance14.Image = ((object)(resources.GetObject("appearance14.Image")));
			buttonTool10.SharedProps.AppearancesSmall.Appearance = appearance14;
			buttonTool10.SharedProps.Caption = "Преобразовать в MS Word";
			buttonTool10.SharedProps.CustomizerCaption = "Преобразовать в MS Word";
			appearance15.Image = ((object)(resources.GetObject("appearance15.Image")));
			buttonTool3.SharedProps.AppearancesSmall.Appearance = appearance15;
			buttonTool3.SharedProps.Caption = "Сохранить";
			buttonTool3.SharedProps.CustomizerCaption = "Сохранить";
			appearance16.Image = ((object)(resources.GetObject("appearance16.Image")));
			buttonTool4.SharedProps.AppearancesSmall.Appearance = appearance16;
			buttonTool4.SharedProps.Caption = "Печать";
			appearance17.Image = ((object)(resources.GetObject("appearance17.Image")));
			buttonTool5.SharedProps.AppearancesSmall.Appearance = appearance17;
			buttonTool5.SharedProps.Caption = "Выход";
			buttonTool5.SharedProps.CustomizerCaption = "Выход";
			this.ultraToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool9,
            buttonTool10,
            buttonTool3,
            buttonTool4,
            buttonTool5});
			this.ultraToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ultraToolbarsManager_ToolClick);
			// 
			// _FormTransferDocumets_Toolbars_Dock_Area_Left
			// 
			this._FormTransferDocumets_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormTransferDocumets_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
			this._FormTransferDocumets_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._FormTransferDocumets_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormTransferDocumets_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
			this._FormTransferDocumets_Toolbars_Dock_Area_Left.Name = "_FormTransferDocumets_Toolbars_Dock_Area_Left";
			this._FormTransferDocumets_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 557);
			this._FormTransferDocumets_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager;
			// 
			// _FormTransferDocumets_Toolbars_Dock_Area_Right
			// 
			this._FormTransferDocumets_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormTransferDocumets_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
			this._FormTransferDocumets_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._FormTransferDocumets_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormTransferDocumets_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(792, 23);
			this._FormTransferDocumets_Toolbars_Dock_Area_Right.Name = "_FormTransferDocumets_Toolbars_Dock_Area_Right";
			this._FormTransferDocumets_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 557);
			this._FormTransferDocumets_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager;
			// 
			// _FormTransferDocumets_Toolbars_Dock_Area_Top
			// 
			this._FormTransferDocumets_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormTransferDocumets_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
			this._FormTransferDocumets_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._FormTransferDocumets_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormTransferDocumets_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._FormTransferDocumets_Toolbars_Dock_Area_Top.Name = "_FormTransferDocumets_Toolbars_Dock_Area_Top";
			this._FormTransferDocumets_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(792, 23);
			this._FormTransferDocumets_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager;
			// 
			// _FormTransferDocumets_Toolbars_Dock_Area_Bottom
			// 
			this._FormTransferDocumets_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormTransferDocumets_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
			this._FormTransferDocumets_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._FormTransferDocumets_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormTransferDocumets_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 580);
			this._FormTransferDocumets_Toolbars_Dock_Area_Bottom.Name = "_FormTransferDocumets_Toolbars_Dock_Area_Bottom";
			this._FormTransferDocumets_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(792, 0);
			this._FormTransferDocumets_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager;
			// 
			// ubClose
			// 
			this.ubClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ubClose.BackColorInternal = System.Drawing.SystemColors.Control;
			this.ubClose.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
			this.ubClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ubClose.Location = new System.Drawing.Point(705, 551);
			this.ubClose.Name = "ubClose";
			this.ubClose.Size = new System.Drawing.Size(75, 23);
			this.ubClose.TabIndex = 19;
			this.ubClose.Text = "Закрыть";
			this.ubClose.Click += new System.EventHandler(this.ubClose_Click);
			// 
			// splitContainer
			// 
			this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.splitContainer.Location = new System.Drawing.Point(0, 29);
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.ultraGrid);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.tabControl);
			this.splitContainer.Size = new System.Drawing.Size(792, 516);
			this.splitContainer.SplitterDistance = 142;
			this.splitContainer.TabIndex = 10;
			// 
			// ultraGrid
			// 
			appearance5.BackColor = System.Drawing.SystemColors.Control;
			appearance5.BackColor2 = System.Drawing.SystemColors.Control;
			appearance5.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.ultraGrid.DisplayLayout.Appearance = appearance5;
			this.ultraGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			this.ultraGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.ultraGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance6.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance6.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance6.BorderColor = System.Drawing.SystemColors.Window;
			this.ultraGrid.DisplayLayout.GroupByBox.Appearance = appearance6;
			appearance7.ForeColor = System.Drawing.SystemColors.GrayText;
			this.ultraGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance7;
			this.ultraGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Raised;
			appearance8.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance8.BackColor2 = System.Drawing.SystemColors.Control;
			appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance8.ForeColor = System.Drawing.SystemColors.GrayText;
			this.ultraGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance8;
			this.ultraGrid.DisplayLayout.MaxColScrollRegions = 1;
			this.ultraGrid.DisplayLayout.MaxRowScrollRegions = 1;
			appearance9.BackColor = System.Drawing.SystemColors.Window;
			appearance9.ForeColor = System.Drawing.SystemColors.ControlText;
			this.ultraGrid.DisplayLayout.Override.ActiveCellAppearance = appearance9;
			appearance10.BackColor = System.Drawing.SystemColors.Highlight;
			appearance10.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.ultraGrid.DisplayLayout.Override.ActiveRowAppearance = appearance10;
			this.ultraGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.ultraGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			this.ultraGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
			this.ultraGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
			appearance1.BackColor = System.Drawing.SystemColors.Window;
			this.ultraGrid.DisplayLayout.Override.CardAreaAppearance = appearance1;
			appearance18.BorderColor = System.Drawing.Color.Silver;
			appearance18.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.ultraGrid.DisplayLayout.Override.CellAppearance = appearance18;
			this.ultraGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
			this.ultraGrid.DisplayLayout.Override.CellPadding = 0;
			appearance19.BackColor = System.Drawing.SystemColors.Control;
			appearance19.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance19.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance19.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance19.BorderColor = System.Drawing.SystemColors.Window;
			this.ultraGrid.DisplayLayout.Override.GroupByRowAppearance = appearance19;
			appearance20.TextHAlignAsString = "Left";
			this.ultraGrid.DisplayLayout.Override.HeaderAppearance = appearance20;
			this.ultraGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.ultraGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance2.BorderColor = System.Drawing.Color.Silver;
			this.ultraGrid.DisplayLayout.Override.RowAppearance = appearance2;
			this.ultraGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			appearance3.BackColor = System.Drawing.SystemColors.ControlLight;
			this.ultraGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance3;
			this.ultraGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.ultraGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.ultraGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.ultraGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ultraGrid.Location = new System.Drawing.Point(0, 0);
			this.ultraGrid.Name = "ultraGrid";
			this.ultraGrid.Size = new System.Drawing.Size(788, 138);
			this.ultraGrid.TabIndex = 8;
			this.ultraGrid.Text = "ultraGrid2";
			this.ultraGrid.AfterRowActivate += new System.EventHandler(this.ultraGrid_AfterRowActivate);
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.ultraTabSharedControlsPage1);
			this.tabControl.Controls.Add(this.TabPage1);
			this.tabControl.Controls.Add(this.TabPage2);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
			this.tabControl.Size = new System.Drawing.Size(788, 366);
			this.tabControl.TabIndex = 0;
			ultraTab1.TabPage = this.TabPage1;
			ultraTab1.Text = "Контроль";
			ultraTab2.TabPage = this.TabPage2;
			ultraTab2.Text = "Сохранение";
			ultraTab2.Visible = false;
			this.tabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
			// 
			// ultraTabSharedControlsPage1
			// 
			this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(784, 340);
			// 
			// TabPage1
			// 
			this.TabPage1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.TabPage1.Controls.Add(this.controlWebBrowser);
			this.TabPage1.Location = new System.Drawing.Point(1, 23);
			this.TabPage1.Name = "TabPage1";
			this.TabPage1.Size = new System.Drawing.Size(784, 340);
			// 
			// TabPage2
			// 
			this.TabPage2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.TabPage2.Controls.Add(this.saveWebBrowser);
			this.TabPage2.Location = new System.Drawing.Point(-10000, -10000);
			this.TabPage2.Name = "TabPage2";
			this.TabPage2.Size = new System.Drawing.Size(784, 340);
			// 
			// controlWebBrowser
			// 
			this.controlWebBrowser.AllowWebBrowserDrop = false;
			this.controlWebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.controlWebBrowser.IsWebBrowserContextMenuEnabled = false;
			this.controlWebBrowser.Location = new System.Drawing.Point(0, 0);
			this.controlWebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.controlWebBrowser.Name = "controlWebBrowser";
			this.controlWebBrowser.Size = new System.Drawing.Size(782, 338);
			this.controlWebBrowser.TabIndex = 1;
			this.controlWebBrowser.WebBrowserShortcutsEnabled = false;
			// 
			// saveWebBrowser
			// 
			this.saveWebBrowser.AllowWebBrowserDrop = false;
			this.saveWebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.saveWebBrowser.IsWebBrowserContextMenuEnabled = false;
			this.saveWebBrowser.Location = new System.Drawing.Point(0, 0);
			this.saveWebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.saveWebBrowser.Name = "saveWebBrowser";
			this.saveWebBrowser.Size = new System.Drawing.Size(782, 338);
			this.saveWebBrowser.TabIndex = 2;
			this.saveWebBrowser.WebBrowserShortcutsEnabled = false;
			// 
			// FormTransferDocumets
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.ubClose;
			this.ClientSize = new System.Drawing.Size(792, 603);
			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this.ubClose);
			this.Controls.Add(this._FormTransferDocumets_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._FormTransferDocumets_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._FormTransferDocumets_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._FormTransferDocumets_Toolbars_Dock_Area_Bottom);
			this.Controls.Add(this.statusBar);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "FormTransferDocumets";
			this.Text = "Передача документов на сервер";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormTransferDocumets_FormClosing);
			this.Load += new System.EventHandler(this.FormTransferDocumets_Load);
			((System.ComponentModel.ISupportInitialize)(this.ultraDataSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).EndInit();
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
			this.tabControl.ResumeLayout(false);
			this.TabPage1.ResumeLayout(false);
			this.TabPage2.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
		private System.ComponentModel.BackgroundWorker bwSaveDocument;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormTransferDocumets_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormTransferDocumets_Toolbars_Dock_Area_Bottom;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormTransferDocumets_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormTransferDocumets_Toolbars_Dock_Area_Right;
		private Infragistics.Win.Misc.UltraButton ubClose;
		private System.Windows.Forms.SplitContainer splitContainer;
		private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid;
		private Infragistics.Win.UltraWinTabControl.UltraTabControl tabControl;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl TabPage1;
		private System.Windows.Forms.WebBrowser controlWebBrowser;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl TabPage2;
		private System.Windows.Forms.WebBrowser saveWebBrowser;
		private Infragistics.Win.UltraWinDataSource.UltraDataSource ultraDataSource;
		internal Infragistics.Win.UltraWinStatusBar.UltraStatusBar statusBar;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager;
	}
}

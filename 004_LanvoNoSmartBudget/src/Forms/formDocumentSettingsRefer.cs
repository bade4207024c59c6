/*
 * Lets the user edit which items of a DocPropertyRefer setting are checked, shown in a grid, and
 * loads and saves them through SettingsManager on one BackgroundWorker. The Load handler starts
 * the load. DoWork picks the server call from m_asyncOpMode, and RunWorkerCompleted, back on the
 * UI thread, either binds the grid or finishes the save. DataChanged tracks unsaved edits and
 * switches Apply and the save tool on or off. OK, Apply, the save tool and the closing prompt all
 * reach SaveData through applyButton_Click, which saves only once data is loaded and changed.
 */
namespace LanvoNo.SmartBudget.Forms {
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Infragistics.Win; 
    using Infragistics.Win.UltraWinToolbars;
    using Infragistics.Win.Misc; 
    using Infragistics.Win.UltraWinGrid;
    using LanvoNo.SmartBudget.KSCommon;
    using LanvoNo.SmartBudget.Classes; 
    using LanvoNo.SmartBudget.Forms.Properties; 
    using global::KSCommon.Services;

    /// <summary>
    /// LoadBounds from the base class is called in the constructor and SaveBounds when the form
    /// closes.
    /// </summary>
    public class FormDocumentSettingsRefer : LanvoNo.SmartBudget.Classes.BoundsStorableForm {

        #region Components
        private System.ComponentModel.IContainer components;
        private UltraToolbarsManager toolbarsManager;
        private UltraToolbarsDockArea _FormDocumentSettingsRefer_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _FormDocumentSettingsRefer_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _FormDocumentSettingsRefer_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _FormDocumentSettingsRefer_Toolbars_Dock_Area_Bottom;
        private System.Windows.Forms.ImageList buttonsImageList;
        /// <summary>
        /// Gets a table named GridData only after a successful load; the grid is bound to this data
        /// set and RenderData fills that table.
        /// </summary>
        private System.Data.DataSet mainDataSet;      
        #endregion

        /// <summary>
        /// One worker serves both load and save. m_asyncOpMode must be set before each
        /// RunWorkerAsync, because DoWork and the completion handler both branch on it.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bwGetData;
        private System.Windows.Forms.Panel FormDocumentSettingsRefer_Fill_Panel;
        private Infragistics.Win.Misc.UltraButton applyButton;
        private Infragistics.Win.Misc.UltraButton cancelButton;
        private Infragistics.Win.Misc.UltraButton okButton;
        private Infragistics.Win.UltraWinGrid.UltraGrid dataGrid;
        private Infragistics.Win.UltraWinStatusBar.UltraStatusBar statusBar;

        /// <summary>
        /// Result of the last completed save.
        /// </summary>
        private bool m_saveResult; //результат сохранения
        
        /// <summary>
        /// Drives the status bar's progress panel and is handed IsBusy as its check delegate.
        /// </summary>
        private StatusBarManager m_statusmanager;

        /// <summary>
        /// Перегрузка для choice
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) {
            // Only the designer container is disposed here; the components created with it, such
            // as the toolbars manager and the image list, are disposed along with it.
            if(disposing) {

                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar UltraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("mainToolBar");
            Infragistics.Win.UltraWinToolbars.ButtonTool saveTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("saveTool");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("galkaTool");
            Infragistics.Win.UltraWinToolbars.ButtonTool unMarkTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("unMarkTool");
            Infragistics.Win.UltraWinToolbars.ButtonTool sortTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("sortTool");
            Infragistics.Win.UltraWinToolbars.ButtonTool totalTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("totalTool");
            Infragistics.Win.UltraWinToolbars.ButtonTool searchTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("searchTool");
            Infragistics.Win.UltraWinToolbars.ButtonTool quitTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("quitTool");
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("saveTool");
            Infragistics.Win.Appearance Appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("unMarkTool");
            Infragistics.Win.Appearance Appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("sortTool");
            Infragistics.Win.Appearance Appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("totalTool");
            Infragistics.Win.Appearance Appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("searchTool");
            Infragistics.Win.Appearance Appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("quitTool");
            Infragistics.Win.Appearance Appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool PopupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("galkaTool");
            Infragistics.Win.Appearance Appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("inverse");
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("markAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fromBegin");
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("toEnd");
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("beetweenChecked");
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("inverse");
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("markAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fromBegin");
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("toEnd");
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool16 = new Infragistics.Win.UltraWinToolbars.ButtonTool("beetweenChecked");
            Infragistics.Win.Appearance Appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance Appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance Appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance Appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance Appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance Appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance Appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance Appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance Appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance Appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance Appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance Appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDocumentSettingsRefer));
            this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this.buttonsImageList = new System.Windows.Forms.ImageList(this.components);
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.mainDataSet = new System.Data.DataSet();
            this.bwGetData = new System.ComponentModel.BackgroundWorker();
            this.dataGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.okButton = new Infragistics.Win.Misc.UltraButton();
            this.cancelButton = new Infragistics.Win.Misc.UltraButton();
            this.applyButton = new Infragistics.Win.Misc.UltraButton();
            this.FormDocumentSettingsRefer_Fill_Panel = new System.Windows.Forms.Panel();
            this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainDataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.FormDocumentSettingsRefer_Fill_Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 1;
            this.toolbarsManager.DockWithinContainer = this;
            this.toolbarsManager.ImageListSmall = this.buttonsImageList;
            this.toolbarsManager.LockToolbars = true;
            this.toolbarsManager.MenuAnimationStyle = Infragistics.Win.UltraWinToolbars.MenuAnimationStyle.Fade;
            this.toolbarsManager.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.toolbarsManager.ShowFullMenusDelay = 500;
            this.toolbarsManager.ShowQuickCustomizeButton = false;
            this.toolbarsManager.ShowShortcutsInToolTips = true;
            this.toolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2000;
            UltraToolbar1.DockedColumn = 0;
            UltraToolbar1.DockedRow = 0;
            UltraToolbar1.FloatingLocation = new System.Drawing.Point(64, 160);
            UltraToolbar1.FloatingSize = new System.Drawing.Size(153, 46);
            UltraToolbar1.Text = "mainToolBar";
            totalTool.InstanceProps.IsFirstInGroup = true;
            searchTool.InstanceProps.IsFirstInGroup = true;
            quitTool.InstanceProps.IsFirstInGroup = true;
            UltraToolbar1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            saveTool,
            popupMenuTool,
            unMarkTool,
            sortTool,
            totalTool,
            searchTool,
            quitTool});
            this.toolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            UltraToolbar1});
            this.toolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            Appearance1.Image = "Save.ico";
            ButtonTool1.SharedProps.AppearancesSmall.Appearance = Appearance1;
            ButtonTool1.SharedProps.Caption = "Сохранить";
            ButtonTool1.SharedProps.ToolTipText = "Сохранить";
            Appearance2.Image = "unmark.ico";
            ButtonTool2.SharedProps.AppearancesSmall.Appearance = Appearance2;
            ButtonTool2.SharedProps.Caption = "Разметить все";
            ButtonTool2.SharedProps.ToolTipText = "Разметить все";
            Appearance3.Image = "sort.ico";
            ButtonTool3.SharedProps.AppearancesSmall.Appearance = Appearance3;
            ButtonTool3.SharedProps.Caption = "Сортировка";
            ButtonTool3.SharedProps.ToolTipText = "Сортировка";
            Appearance4.Image = "total.ico";
            ButtonTool4.SharedProps.AppearancesSmall.Appearance = Appearance4;
            ButtonTool4.SharedProps.Caption = "Итоги";
            ButtonTool4.SharedProps.ToolTipText = "Итоги";
            Appearance5.Image = "search.ico";
            ButtonTool5.SharedProps.AppearancesSmall.Appearance = Appearance5;
            ButtonTool5.SharedProps.Caption = "Поиск";
            ButtonTool5.SharedProps.ToolTipText = "Поиск";
            Appearance6.Image = "exit.ico";
            ButtonTool6.SharedProps.AppearancesSmall.Appearance = Appearance6;
            ButtonTool6.SharedProps.Caption = "Выход";
            ButtonTool6.SharedProps.ToolTipText = "Выход";
            PopupMenuTool1.DropDownArrowStyle = Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.ThreeDots;
            Appearance7.Image = "galka.ico";
            PopupMenuTool1.SharedProps.AppearancesSmall.Appearance = Appearance7;
            PopupMenuTool1.SharedProps.Caption = "Инверсия";
            PopupMenuTool1.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
            PopupMenuTool1.SharedProps.ToolTipText = "Инверсия";
            ButtonTool8.InstanceProps.IsFirstInGroup = true;
            PopupMenuTool1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            ButtonTool7,
            ButtonTool8,
            ButtonTool9,
            ButtonTool10,
            ButtonTool11});
            ButtonTool12.SharedProps.Caption = "Инверсия";
            ButtonTool13.SharedProps.Caption = "Пометить все";
            ButtonTool14.SharedProps.Caption = "С начала до текущей";
            ButtonTool15.SharedProps.Caption = "С текущей до конца";
            ButtonTool16.SharedProps.Caption = "Между отмеченными";
            this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            ButtonTool1,
            ButtonTool2,
            ButtonTool3,
            ButtonTool4,
            ButtonTool5,
            ButtonTool6,
            PopupMenuTool1,
            ButtonTool12,
            ButtonTool13,
            ButtonTool14,
            ButtonTool15,
            ButtonTool16});
            this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
            // 
            // buttonsImageList
            // 
            this.buttonsImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("buttonsImageList.ImageStream")));
            this.buttonsImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.buttonsImageList.Images.SetKeyName(0, "Save.ico");
            this.buttonsImageList.Images.SetKeyName(1, "galka.ico");
            this.buttonsImageList.Images.SetKeyName(2, "unmark.ico");
            this.buttonsImageList.Images.SetKeyName(3, "sort.ico");
            this.buttonsImageList.Images.SetKeyName(4, "total.ico");
            this.buttonsImageList.Images.SetKeyName(5, "search.ico");
            this.buttonsImageList.Images.SetKeyName(6, "exit.ico");
            // 
            // _FormDocumentSettingsRefer_Toolbars_Dock_Area_Left
            // 
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 26);
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Left.Name = "_FormDocumentSettingsRefer_Toolbars_Dock_Area_Left";
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 344);
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // _FormDocumentSettingsRefer_Toolbars_Dock_Area_Right
            // 
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(564, 26);
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Right.Name = "_FormDocumentSettingsRefer_Toolbars_Dock_Area_Right";
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 344);
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _FormDocumentSettingsRefer_Toolbars_Dock_Area_Top
            // 
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Top.Name = "_FormDocumentSettingsRefer_Toolbars_Dock_Area_Top";
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(564, 26);
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _FormDocumentSettingsRefer_Toolbars_Dock_Area_Bottom
            // 
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 370);
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Bottom.Name = "_FormDocumentSettingsRefer_Toolbars_Dock_Area_Bottom";
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(564, 0);
            this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // mainDataSet
            // 
            this.mainDataSet.DataSetName = "NewDataSet";
            // 
            // bwGetData
            // 
            this.bwGetData.WorkerReportsProgress = true;
            this.bwGetData.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwGetData_DoWork);
            this.bwGetData.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwGetData_RunWorkerCompleted);
            // 
            // dataGrid
            // 
            this.dataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            Appearance8.BackColor = System.Drawing.SystemColors.Window;
            Appearance8.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.dataGrid.DisplayLayout.Appearance = Appearance8;
            this.dataGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.dataGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.dataGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            Appearance9.BackColor = System.Drawing.SystemColors.ActiveBorder;
            Appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            Appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            Appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.dataGrid.DisplayLayout.GroupByBox.Appearance = Appearance9;
            Appearance10.ForeColor = System.Drawing.SystemColors.GrayText;
            this.dataGrid.DisplayLayout.GroupByBox.BandLabelAppearance = Appearance10;
            this.dataGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            Appearance11.BackColor = System.Drawing.SystemColors.ControlLightLight;
            Appearance11.BackColor2 = System.Drawing.SystemColors.Control;
            Appearance11.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            Appearance11.ForeColor = System.Drawing.SystemColors.GrayText;
            this.dataGrid.DisplayLayout.GroupByBox.PromptAppearance = Appearance11;
            this.dataGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.dataGrid.DisplayLayout.MaxRowScrollRegions = 1;
            Appearance12.BackColor = System.Drawing.SystemColors.Window;
            Appearance12.ForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid.DisplayLayout.Override.ActiveCellAppearance = Appearance12;
            Appearance13.BackColor = System.Drawing.SystemColors.Highlight;
            Appearance13.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.dataGrid.DisplayLayout.Override.ActiveRowAppearance = Appearance13;
            this.dataGrid.DisplayLayout.Override.AllowMultiCellOperations = Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.Default;
            this.dataGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.dataGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            Appearance14.BackColor = System.Drawing.SystemColors.Window;
            this.dataGrid.DisplayLayout.Override.CardAreaAppearance = Appearance14;
            Appearance15.BorderColor = System.Drawing.Color.Silver;
            Appearance15.TextTrimming = Infragistics.Win.TextTrimming.EllipsisWord;
            this.dataGrid.DisplayLayout.Override.CellAppearance = Appearance15;
            this.dataGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.dataGrid.DisplayLayout.Override.CellPadding = 0;
            this.dataGrid.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
            this.dataGrid.DisplayLayout.Override.ColumnSizingArea = Infragistics.Win.UltraWinGrid.ColumnSizingArea.EntireColumn;
            Appearance16.BackColor = System.Drawing.SystemColors.Control;
            Appearance16.BackColor2 = System.Drawing.SystemColors.ControlDark;
            Appearance16.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            Appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            Appearance16.BorderColor = System.Drawing.SystemColors.Window;
            this.dataGrid.DisplayLayout.Override.GroupByRowAppearance = Appearance16;
            Appearance17.TextHAlignAsString = "Left";
            this.dataGrid.DisplayLayout.Override.HeaderAppearance = Appearance17;
            this.dataGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.Select;
            this.dataGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            Appearance18.BackColor = System.Drawing.SystemColors.Window;
            Appearance18.BorderColor = System.Drawing.Color.Silver;
            this.dataGrid.DisplayLayout.Override.RowAppearance = Appearance18;
            this.dataGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            Appearance19.BackColor = System.Drawing.SystemColors.ControlLight;
            this.dataGrid.DisplayLayout.Override.TemplateAddRowAppearance = Appearance19;
            this.dataGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.dataGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.dataGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.dataGrid.Location = new System.Drawing.Point(0, 3);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.Size = new System.Drawing.Size(561, 285);
            this.dataGrid.TabIndex = 0;
            this.dataGrid.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.dataGrid_CellChange);
            this.dataGrid.Resize += new System.EventHandler(this.dataGrid_Resize);
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
            this.okButton.Location = new System.Drawing.Point(325, 294);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "&ОК";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(406, 294);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "О&тмена";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // applyButton
            // 
            this.applyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.applyButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
            this.applyButton.Location = new System.Drawing.Point(487, 294);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(75, 23);
            this.applyButton.TabIndex = 10;
            this.applyButton.Text = "&Применить";
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // FormDocumentSettingsRefer_Fill_Panel
            // 
            this.FormDocumentSettingsRefer_Fill_Panel.Controls.Add(this.statusBar);
            this.FormDocumentSettingsRefer_Fill_Panel.Controls.Add(this.applyButton);
            this.FormDocumentSettingsRefer_Fill_Panel.Controls.Add(this.cancelButton);
            this.FormDocumentSettingsRefer_Fill_Panel.Controls.Add(this.okButton);
            this.FormDocumentSettingsRefer_Fill_Panel.Controls.Add(this.dataGrid);
            this.FormDocumentSettingsRefer_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormDocumentSettingsRefer_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FormDocumentSettingsRefer_Fill_Panel.Location = new System.Drawing.Point(0, 26);
            this.FormDocumentSettingsRefer_Fill_Panel.Name = "FormDocumentSettingsRefer_Fill_Panel";
            this.FormDocumentSettingsRefer_Fill_Panel.Size = new System.Drawing.Size(564, 344);
            this.FormDocumentSettingsRefer_Fill_Panel.TabIndex = 0;
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 321);
            this.statusBar.Name = "statusBar";
            ultraStatusPanel1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
            ultraStatusPanel1.WrapText = Infragistics.Win.DefaultableBoolean.False;
            ultraStatusPanel2.ProgressBarInfo.Label = "Кэширование";
            ultraStatusPanel2.ProgressBarInfo.Maximum = 500;
            ultraStatusPanel2.ProgressBarInfo.Value = 50;
            ultraStatusPanel2.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.Progress;
            ultraStatusPanel2.Width = 300;
            ultraStatusPanel3.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
            ultraStatusPanel3.ToolTipText = "Расчетный период";
            ultraStatusPanel3.WrapText = Infragistics.Win.DefaultableBoolean.False;
            this.statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            ultraStatusPanel1,
            ultraStatusPanel2,
            ultraStatusPanel3});
            this.statusBar.Size = new System.Drawing.Size(564, 23);
            this.statusBar.TabIndex = 30;
            this.statusBar.Text = "ultraStatusBar1";
            this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2007;
            // 
            // FormDocumentSettingsRefer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(564, 370);
            this.Controls.Add(this.FormDocumentSettingsRefer_Fill_Panel);
            this.Controls.Add(this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FormDocumentSettingsRefer_Toolbars_Dock_Area_Bottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(570, 402);
            this.Name = "FormDocumentSettingsRefer";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Настройка отбора";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDocumentSettingsRefer_FormClosing);
            this.Load += new System.EventHandler(this.FormDocumentSettingsRefer_Load);
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainDataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.FormDocumentSettingsRefer_Fill_Panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #region private variables
        private bool m_changeFlag; //было ли сделано изменения
        /// <summary>
        /// The setter keeps the Apply button and the save tool in step with the flag, so both are
        /// disabled whenever it is false.
        /// </summary>
        public bool DataChanged {
            get {
                return m_changeFlag;
            }
            private set {
                m_changeFlag = value;
                this.applyButton.Enabled = m_changeFlag;
                this.toolbarsManager.Tools["saveTool"].SharedProps.Enabled = m_changeFlag; 
            }
        }
        private bool m_dataLoaded; //данные загружены
        private DocPropertyRefer m_property; //свойство
        private bool m_closeAfterSave; //закрыть после сохранения
        /// <summary>
        /// Starts as Default, which DoWork only logs as an error; Load sets LoadData, and SaveData
        /// picks one of the two save modes.
        /// </summary>
        private BwMode m_asyncOpMode = BwMode.Default; //режим асинхронной операции
        #endregion
        /// <summary>
        /// Конструктор формы
        /// </summary>
        public FormDocumentSettingsRefer(LanvoNo.SmartBudget.Classes.DocPropertyRefer refer) {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            //Загрузка статус-бара
            m_statusmanager=new StatusBarManager(statusBar,new StatusBarManager.checkDelegate(IsBusy));
            //Загрузка координат
            base.LoadBounds();
            //Воссоздание свойства выбора
            ClientLogger.Debug(
                String.Format("Создание экземпляра формы редактирования элементов типа Refer[{0}]",
                refer.PropertyDescription[0]));
            m_property = refer;
            //тюнингт грида - словарь инфрагистиков
            Infragistics.Shared.ResourceCustomizer resCust = Infragistics.Win.UltraWinGrid.Resources.Customizer;
            // These strings go to the grid library's shared static resource customizer, so they
            // change the group-by prompts for every grid of that library in the process.
            resCust.SetCustomizedString("GroupByBoxDefaultPrompt", "Перетащите сюда заголовок колонки, для группировки.");
            resCust.SetCustomizedString("GroupByButtonToolTip", "Нажмите, для изменения порядка сортировки.");
        }

        /// <summary>
        /// DataChanged is reset first so Apply and save start disabled. The worker is started
        /// before the progress display; its completion is posted back to the UI thread, so it
        /// cannot run before this handler returns.
        /// </summary>
        void FormDocumentSettingsRefer_Load(object sender, EventArgs e) {
            //грузим данные в первый раз
            ClientLogger.Debug( "Открытие формы редактирования элементов типа Refer");
            DataChanged = false;
            if(!m_property.AllowMutliSelect) {
                this.toolbarsManager.Tools["galkaTool"].SharedProps.Visible = false;
                this.toolbarsManager.Tools["unMarkTool"].SharedProps.Visible = false; 
            }
            m_asyncOpMode = BwMode.LoadData;
            bwGetData.RunWorkerAsync();
            m_statusmanager.StartProgress(Properties.Resources.ProgressDocumentSettingsReferLoad,false);                        
        }

        #region Загрузка и сохранение данных на сервере (отдельный поток)
        /// <summary>
        /// Загрузка и сохранение
        /// </summary>
        private enum BwMode {
            LoadData,
            /// <summary>
            /// Both save modes make the same server call; they differ only in whether the
            /// completion handler closes the form.
            /// </summary>
            SaveDataAndClose,
            SaveData,
            Default
        }
        /// <summary>
        /// Runs off the UI thread and touches only m_property and SettingsManager, never controls.
        /// Exceptions are wrapped by ServiceWrapper.GetResultObject into a result, so the
        /// completion handler gets a ServerResult rather than e.Error; in Default mode res stays
        /// null.
        /// </summary>
        private void bwGetData_DoWork(object sender, DoWorkEventArgs e) {
            ServerResult res = null;
            switch(m_asyncOpMode) {
                case BwMode.LoadData:
                    try {
                        res = SettingsManager.LoadSettingsObject(m_property);
                    } catch(Exception ex) {
                        ClientLogger.Error("Ошибка загрузки данных для refer", ex);
                        res = ServiceWrapper.GetResultObject(null, ex);
                    }
                    break;
                case BwMode.SaveDataAndClose:
                case BwMode.SaveData:
                    try {
                        res = SettingsManager.SaveSettingsObject(m_property);
                    } catch(Exception ex) {
                        ClientLogger.Error("Необработанная ошибка сохранения данных типа Refer", ex);
                        res = ServiceWrapper.GetResultObject(null, ex);
                    }
                    break;
                default:
                    ClientLogger.Error("Получение данных в неизвестном режиме");
                    break;
            }
            // Failures are logged here with LogMessage; UserMessage is what the completion handler
            // later shows the user.
            if(res != null && !res.Success) {
                ClientLogger.Error("Ошибка операции с данными типа REFER на сервере." + res.LogMessage);
            }
            e.Result = res;
        }
        private void bwGetData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            ServerResult res = (e.Result as ServerResult);
            // Any failure ends the dialog. The backing field is cleared directly so FormClosing
            // skips the save prompt, then AlertAndClose gets the server's UserMessage.
            if(e.Error != null || e.Cancelled || !res.Success) {//ошибка
                m_changeFlag = false;
                DocumentSettingsCommon.AlertAndClose(this, "Ошибка операции с данными. " + res.UserMessage);
                return;
            }
            switch(m_asyncOpMode) {
                case BwMode.LoadData:
                    //грузим данные в грид
                    this.dataGrid.DataSource = mainDataSet;
                    mainDataSet.Tables.Add("GridData");
                    //настраиваем колонки
                    if(m_property.RenderData(dataGrid, mainDataSet.Tables["GridData"])) {
                        // Relies on RenderData having made a CHECKED column in band 0; setting the
                        // sort indicator sorts by it in descending order.
                        this.dataGrid.DisplayLayout.Bands[0].Columns["CHECKED"].SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Descending;
                        // m_dataLoaded gates grid edits, Apply and every toolbar action but quit;
                        // if rendering fails it stays false, and nothing can mark the data
                        // changed.
                        m_dataLoaded = true;
                    } else {
                        MessageBox.Show("Ошибка вывода данных", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                break;
                case BwMode.SaveDataAndClose:
                case BwMode.SaveData:
                    m_saveResult = res.Success;
                    if(m_saveResult) {
                        ClientLogger.Debug("Данные успешно сохранены");
                        // Cleared before Close so that FormClosing does not ask to save again.
                        DataChanged = false;
                        if(m_asyncOpMode == BwMode.SaveDataAndClose)
                            this.Close();
                    } else {
                        MessageBox.Show("Ошибка сохранения данных", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                break;
            }
        }
        #endregion

        private void dataGrid_CellChange(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e) {
            // For a single-select property, a checkbox edit passes the edited row's index to
            // UncheckPrev on m_property. DataChanged turns true only after load, so edits made
            // before the load finishes don't enable saving.
            if(m_dataLoaded && !m_property.AllowMutliSelect && e.Cell.Column.Style == Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox) {
                m_property.UncheckPrev(e.Cell.Row.Index);
            }
            DataChanged = m_dataLoaded;
        }


        #region Кнопочное меню
        /// <summary>
        /// quitTool is handled before the m_dataLoaded check so the form can always be left, even
        /// after a failed load. Each marking mode calls DocumentSettingsCommon.SelectChecks and
        /// then sets DataChanged, whether or not any check really changed.
        /// </summary>
        private void toolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e) {
            if(e.Tool.Key == "quitTool") {
                cancelButton_Click(null, null);
                return;
            }
            if(!m_dataLoaded)
                return;
            switch(e.Tool.Key) {
                case "saveTool"://сохранить
                    applyButton_Click(null, null);
                    break;
                case "inverse":
                // A click on the popup's own button acts like its Inverse item.
                case "galkaTool"://инверсия
                    DocumentSettingsCommon.SelectChecks(dataGrid, ChecksSelectMode.Inverse);
                    this.DataChanged = true; 
                    break;
                case "markAll":
                    DocumentSettingsCommon.SelectChecks(dataGrid, ChecksSelectMode.SelectAll);
                    this.DataChanged = true; 
                break;
                case "fromBegin":
                    DocumentSettingsCommon.SelectChecks(dataGrid, ChecksSelectMode.FromBeginToCurrent);
                    this.DataChanged = true; 
                break;
                case "toEnd":
                    DocumentSettingsCommon.SelectChecks(dataGrid, ChecksSelectMode.FromCurrentToEnd);
                    this.DataChanged = true; 
                break;
                case "beetweenChecked":
                    DocumentSettingsCommon.SelectChecks(dataGrid, ChecksSelectMode.BeetweenChecked);
                    this.DataChanged = true; 
                break;
                case "unMarkTool"://разметить
                    DocumentSettingsCommon.SelectChecks(dataGrid, ChecksSelectMode.DeselectAll);
                    this.DataChanged = true;
                    break;
                case "sortTool"://сортировка
                    SortData();
                    break;
                case "totalTool"://итоги
                    TotalCount();
                    break;
                case "searchTool"://поиск
                    SearchData();
                    break;
            }
        }
        //сортировка
        void SortData() {
            ClientLogger.Debug("Сортировка данных");
            // Re-sorts only when the sort form returns true; sorting is never counted as a change.
            if(m_property.ShowSortForm())
                m_property.SortGrid();
        }
        //тотал
        void TotalCount() {
            ClientLogger.Debug( "Подсчет тотала");
            m_property.ShowTotalForm();
        }
        //поиск
        void SearchData() {
            ClientLogger.Debug( "Поиск данных");
            if(!m_property.ShowSearchForm())
                return;
            if(!m_property.SearchData()) {
                MessageBox.Show("Данные не найдены", "Поиск", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
            // A search may change data inside m_property, so its own flag is OR-ed in; an unsaved
            // change already present is never cleared here.
            DataChanged = DataChanged || m_property.DataChanged;
        }
        #endregion

        #region Закрытие
        private void FormDocumentSettingsRefer_FormClosing(object sender, FormClosingEventArgs e) {
            ClientLogger.Debug( "Попытка закрытия формы данных типа REFER");
            // The prompt is skipped while the worker runs, so a close during a save goes ahead
            // without asking. Cancel keeps the form open; No falls through to SaveBounds and
            // closes without saving.
            if(DataChanged && !IsBusy()) {
                DialogResult res;
                res = MessageBox.Show(
                                            "Сохранить измененные данные",
                                            "Внимание",
                                            MessageBoxButtons.YesNoCancel,
                                            MessageBoxIcon.Question
                                        );
                if(res == DialogResult.Cancel)
                    e.Cancel = true;
                if(res == DialogResult.Yes) {
                    // Makes SaveData choose SaveDataAndClose.
                    m_closeAfterSave = true;
                    applyButton_Click(null, null);
                    // The save runs on the background worker; the completion handler closes the
                    // form once the save succeeds.
                    e.Cancel = true;
                }
                if(e.Cancel)
                    return;
            }
            ClientLogger.Debug( "Закрытие формы данных типа REFER");
            //сохраняем координаты
            base.SaveBounds();
        }
        /// <summary>
        /// Кнопка Отмена - закрываем форму
        /// </summary>
        private void cancelButton_Click(object sender, System.EventArgs e) {
            // Cleared before Close so FormClosing drops the edits without prompting.
            DataChanged = false;
            this.Close();
        }
        /// <summary>
        /// Кнопка ОК - сохраняем, после сохранения закрываем
        /// </summary>
        private void okButton_Click(object sender, System.EventArgs e) {
            // With nothing changed, or while the worker runs, OK just closes; FormClosing then
            // skips its prompt for the same reasons.
            if(DataChanged && !IsBusy()) {
                m_closeAfterSave = true;
                applyButton_Click(sender, e);
            } else
                this.Close();
        }


        /// <summary>
        /// сохранение данных
        /// </summary>
        private void SaveData() {
            ClientLogger.Debug( "Сохранение данных типа Refer");
            // m_closeAfterSave is set by OK and by the closing prompt and is never reset, so once
            // it is set, every later save from this form also closes it.
            if(m_closeAfterSave)
                m_asyncOpMode = BwMode.SaveDataAndClose;
            else
                m_asyncOpMode = BwMode.SaveData;
            // The worker must be idle here: RunWorkerAsync throws InvalidOperationException while
            // a previous run is still busy.
            bwGetData.RunWorkerAsync();
            m_statusmanager.StartProgress(Properties.Resources.ProgressDocumentSettingsReferSave, false); 
        }
        private void applyButton_Click(object sender, System.EventArgs e) {
            // Before load there is nothing to save, and without changes there is nothing to send.
            if(m_dataLoaded && DataChanged)
                SaveData();
        }
        #endregion

        /// <summary>
        /// Проверка - производится ли в данный момент операция с данными?
        /// </summary>
        /// <returns>true/false</returns>
        private bool IsBusy() {
            // Gives false once the status bar is gone, so callers during or after disposal never
            // reach the worker.
            if(statusBar == null || statusBar.IsDisposed)
                return false;
            return bwGetData.IsBusy;
        }
        /// <summary>
        /// Перерисовка при изменении размеров формы (вызывается после .load) 
        /// </summary>
        private void dataGrid_Resize(object sender, EventArgs e) {
            //вычислить ширину всех колонок
            int allwidth = 0;
            // Scales each column by its share of the summed widths so the columns fill the grid.
            // Example: widths 100 and 300 (sum 400) in a grid 560 wide become 560*100/400 = 140
            // and 560*300/400 = 420. Multiplying before the integer division keeps the fractions
            // from being truncated to zero.
            foreach(UltraGridColumn col in this.dataGrid.DisplayLayout.Bands[0].Columns)
                allwidth += col.Width;
            //изменить размер каждой колонки
            foreach(UltraGridColumn col in this.dataGrid.DisplayLayout.Bands[0].Columns)
                col.Width = this.dataGrid.Width * col.Width / allwidth;
        }
    }
}

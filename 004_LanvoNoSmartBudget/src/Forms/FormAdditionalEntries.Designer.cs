using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Forms.Properties;
using LanvoNo.SmartBudget.Interfaces;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Resources = LanvoNo.SmartBudget.Forms.Properties.Resources;

namespace LanvoNo.SmartBudget.Forms
{
    public partial class FormAdditionalEntries : BoundsStorableForm
    {
        private IContainer components;

        private UltraToolbarsManager ultraToolbarsManager1;
        private UltraToolbarsDockArea _FormAdditionalEntries_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _FormAdditionalEntries_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _FormAdditionalEntries_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _FormAdditionalEntries_Toolbars_Dock_Area_Bottom;

        private Infragistics.Win.Misc.UltraButton ubClose;
        private Infragistics.Win.Misc.UltraButton ubSave;

        private UltraGrid ultraGrid;

        internal UltraStatusBar statusBar;

        private IDocument m_document;
        private StatusBarManager m_statusmanager;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            UltraToolbar ultraToolbar = new UltraToolbar("UltraToolbar1");
            ButtonTool buttonTool = new ButtonTool("ButtonToolSave");
            ButtonTool buttonTool2 = new ButtonTool("fillButton");
            ButtonTool buttonTool3 = new ButtonTool("ButtonToolExit");
            Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
            ButtonTool buttonTool4 = new ButtonTool("ButtonToolSave");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool5 = new ButtonTool("ButtonToolExit");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool6 = new ButtonTool("fillButton");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormAdditionalEntries));
            this.ultraToolbarsManager1 = new UltraToolbarsManager(this.components);
            this._FormAdditionalEntries_Toolbars_Dock_Area_Left = new UltraToolbarsDockArea();
            this._FormAdditionalEntries_Toolbars_Dock_Area_Right = new UltraToolbarsDockArea();
            this._FormAdditionalEntries_Toolbars_Dock_Area_Top = new UltraToolbarsDockArea();
            this._FormAdditionalEntries_Toolbars_Dock_Area_Bottom = new UltraToolbarsDockArea();
            this.ubClose = new Infragistics.Win.Misc.UltraButton();
            this.ubSave = new Infragistics.Win.Misc.UltraButton();
            this.ultraGrid = new UltraGrid();
            this.statusBar = new UltraStatusBar();
            ((ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
            ((ISupportInitialize)(this.ultraGrid)).BeginInit();
            base.SuspendLayout();

            this.ultraToolbarsManager1.DesignerFlags = 1;
            this.ultraToolbarsManager1.DockWithinContainer = this;
            this.ultraToolbarsManager1.LockToolbars = true;
            this.ultraToolbarsManager1.RuntimeCustomizationOptions = RuntimeCustomizationOptions.None;
            this.ultraToolbarsManager1.ShowFullMenusDelay = 500;
            this.ultraToolbarsManager1.ShowQuickCustomizeButton = false;
            this.ultraToolbarsManager1.Style = ToolbarStyle.Office2003;
            ultraToolbar.DockedColumn = 0;
            ultraToolbar.DockedRow = 0;
            ultraToolbar.Settings.AllowCustomize = DefaultableBoolean.False;
            ultraToolbar.Settings.AllowFloating = DefaultableBoolean.False;
            ultraToolbar.Settings.AllowHiding = DefaultableBoolean.False;
            ultraToolbar.Text = "UltraToolbar1";
            ultraToolbar.Tools.AddRange(new ToolBase[]
            {
                buttonTool,
                buttonTool2,
                buttonTool3
            });
            this.ultraToolbarsManager1.Toolbars.AddRange(new UltraToolbar[]
            {
                ultraToolbar
            });
            appearance.Image = Resources.save;
            buttonTool4.SharedProps.AppearancesSmall.Appearance = appearance;
            buttonTool4.SharedProps.Caption = "ButtonToolSave";
            buttonTool4.SharedProps.ToolTipText = "Сохранить";
            appearance2.Image = Resources.exit;
            buttonTool5.SharedProps.AppearancesSmall.Appearance = appearance2;
            buttonTool5.SharedProps.Caption = "ButtonToolExit";
            buttonTool5.SharedProps.ToolTipText = "Выход";
            appearance3.Image = Resources.doc_autofill;
            buttonTool6.SharedProps.AppearancesSmall.Appearance = appearance3;
            buttonTool6.SharedProps.Caption = "Заполнить";
            this.ultraToolbarsManager1.Tools.AddRange(new ToolBase[]
            {
                buttonTool4,
                buttonTool5,
                buttonTool6
            });
            this.ultraToolbarsManager1.ToolClick += new ToolClickEventHandler(this.ultraToolbarsManager1_ToolClick);

            this._FormAdditionalEntries_Toolbars_Dock_Area_Left.AccessibleRole = AccessibleRole.Grouping;
            this._FormAdditionalEntries_Toolbars_Dock_Area_Left.BackColor = Color.FromArgb(229, 229, 215);
            this._FormAdditionalEntries_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            this._FormAdditionalEntries_Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
            this._FormAdditionalEntries_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 26);
            this._FormAdditionalEntries_Toolbars_Dock_Area_Left.Name = "_FormAdditionalEntries_Toolbars_Dock_Area_Left";
            this._FormAdditionalEntries_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 309);
            this._FormAdditionalEntries_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
            this._FormAdditionalEntries_Toolbars_Dock_Area_Right.AccessibleRole = AccessibleRole.Grouping;
            this._FormAdditionalEntries_Toolbars_Dock_Area_Right.BackColor = Color.FromArgb(229, 229, 215);
            this._FormAdditionalEntries_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            this._FormAdditionalEntries_Toolbars_Dock_Area_Right.ForeColor = SystemColors.ControlText;
            this._FormAdditionalEntries_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(587, 26);
            this._FormAdditionalEntries_Toolbars_Dock_Area_Right.Name = "_FormAdditionalEntries_Toolbars_Dock_Area_Right";

            this._FormAdditionalEntries_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 309);
            this._FormAdditionalEntries_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            this._FormAdditionalEntries_Toolbars_Dock_Area_Top.AccessibleRole = AccessibleRole.Grouping;
            this._FormAdditionalEntries_Toolbars_Dock_Area_Top.BackColor = Color.FromArgb(229, 229, 215);
            this._FormAdditionalEntries_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            this._FormAdditionalEntries_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
            this._FormAdditionalEntries_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._FormAdditionalEntries_Toolbars_Dock_Area_Top.Name = "_FormAdditionalEntries_Toolbars_Dock_Area_Top";
            this._FormAdditionalEntries_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(587, 26);
            this._FormAdditionalEntries_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            this._FormAdditionalEntries_Toolbars_Dock_Area_Bottom.AccessibleRole = AccessibleRole.Grouping;
            this._FormAdditionalEntries_Toolbars_Dock_Area_Bottom.BackColor = Color.FromArgb(229, 229, 215);
            this._FormAdditionalEntries_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            this._FormAdditionalEntries_Toolbars_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
            this._FormAdditionalEntries_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 335);
            this._FormAdditionalEntries_Toolbars_Dock_Area_Bottom.Name = "_FormAdditionalEntries_Toolbars_Dock_Area_Bottom";
            this._FormAdditionalEntries_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(587, 0);
            this._FormAdditionalEntries_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;

            this.ubClose.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.ubClose.BackColorInternal = SystemColors.Control;
            this.ubClose.ButtonStyle = UIElementButtonStyle.WindowsVistaButton;
            this.ubClose.Location = new System.Drawing.Point(500, 306);
            this.ubClose.Name = "ubClose";
            this.ubClose.Size = new System.Drawing.Size(75, 23);
            this.ubClose.TabIndex = 5;
            this.ubClose.Text = "Закрыть";
            this.ubClose.Click += new EventHandler(this.ubClose_Click);
            this.ubSave.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.ubSave.BackColorInternal = SystemColors.Control;
            this.ubSave.ButtonStyle = UIElementButtonStyle.WindowsVistaButton;
            this.ubSave.Location = new System.Drawing.Point(419, 306);
            this.ubSave.Name = "ubSave";
            this.ubSave.Size = new System.Drawing.Size(75, 23);
            this.ubSave.TabIndex = 6;
            this.ubSave.Text = "Сохранить";
            this.ubSave.Click += new EventHandler(this.ubSave_Click);

            this.ultraGrid.Anchor = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom);
            appearance4.BackColor = SystemColors.Window;
            appearance4.BorderColor = SystemColors.InactiveCaption;
            this.ultraGrid.DisplayLayout.Appearance = appearance4;
            this.ultraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            this.ultraGrid.DisplayLayout.BorderStyle = UIElementBorderStyle.Solid;
            this.ultraGrid.DisplayLayout.CaptionVisible = DefaultableBoolean.False;
            appearance5.BackColor = SystemColors.ActiveBorder;
            appearance5.BackColor2 = SystemColors.ControlDark;
            appearance5.BackGradientStyle = GradientStyle.Horizontal;
            appearance5.BorderColor = SystemColors.Window;
            this.ultraGrid.DisplayLayout.GroupByBox.Appearance = appearance5;
            appearance6.ForeColor = SystemColors.GrayText;
            this.ultraGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance6;
            this.ultraGrid.DisplayLayout.GroupByBox.BorderStyle = UIElementBorderStyle.Solid;
            this.ultraGrid.DisplayLayout.GroupByBox.Hidden = true;
            appearance7.BackColor = SystemColors.ControlLightLight;
            appearance7.BackColor2 = SystemColors.Control;
            appearance7.BackGradientStyle = GradientStyle.Vertical;
            appearance7.ForeColor = SystemColors.GrayText;
            this.ultraGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance7;
            this.ultraGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.ultraGrid.DisplayLayout.MaxRowScrollRegions = 1;
            appearance8.BackColor = SystemColors.Window;
            appearance8.ForeColor = SystemColors.ControlText;
            this.ultraGrid.DisplayLayout.Override.ActiveCellAppearance = appearance8;
            appearance9.BackColor = SystemColors.Highlight;
            appearance9.ForeColor = SystemColors.HighlightText;
            this.ultraGrid.DisplayLayout.Override.ActiveRowAppearance = appearance9;
            this.ultraGrid.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
            this.ultraGrid.DisplayLayout.Override.AllowColMoving = AllowColMoving.NotAllowed;
            this.ultraGrid.DisplayLayout.Override.AllowColSwapping = AllowColSwapping.NotAllowed;
            this.ultraGrid.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
            this.ultraGrid.DisplayLayout.Override.AllowGroupBy = DefaultableBoolean.False;
            this.ultraGrid.DisplayLayout.Override.AllowMultiCellOperations = AllowMultiCellOperation.None;
            this.ultraGrid.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Dotted;
            this.ultraGrid.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Dotted;
            appearance10.BackColor = SystemColors.Window;
            this.ultraGrid.DisplayLayout.Override.CardAreaAppearance = appearance10;
            appearance11.BorderColor = Color.Silver;
            appearance11.TextTrimming = TextTrimming.EllipsisCharacter;
            this.ultraGrid.DisplayLayout.Override.CellAppearance = appearance11;
            this.ultraGrid.DisplayLayout.Override.CellClickAction = CellClickAction.EditAndSelectText;
            this.ultraGrid.DisplayLayout.Override.CellPadding = 0;
            appearance12.BackColor = SystemColors.Control;
            appearance12.BackColor2 = SystemColors.ControlDark;
            appearance12.BackGradientAlignment = GradientAlignment.Element;
            appearance12.BackGradientStyle = GradientStyle.Vertical;
            appearance12.BorderColor = SystemColors.Window;
            this.ultraGrid.DisplayLayout.Override.GroupByRowAppearance = appearance12;
            appearance13.TextHAlignAsString = "Left";
            this.ultraGrid.DisplayLayout.Override.HeaderAppearance = appearance13;
            this.ultraGrid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            this.ultraGrid.DisplayLayout.Override.HeaderStyle = HeaderStyle.WindowsXPCommand;
            appearance14.BackColor = SystemColors.Window;
            appearance14.BorderColor = Color.Silver;
            this.ultraGrid.DisplayLayout.Override.RowAppearance = appearance14;
            this.ultraGrid.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            appearance15.BackColor = SystemColors.ControlLight;
            this.ultraGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance15;
            this.ultraGrid.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;
            this.ultraGrid.DisplayLayout.ScrollStyle = ScrollStyle.Immediate;
            this.ultraGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ultraGrid.Location = new System.Drawing.Point(0, 33);
            this.ultraGrid.Name = "ultraGrid";
            this.ultraGrid.Size = new System.Drawing.Size(587, 267);
            this.ultraGrid.TabIndex = 11;
            this.ultraGrid.Text = "ultraGrid1";

            this.statusBar.Location = new System.Drawing.Point(0, 335);
            this.statusBar.Name = "statusBar";
            ultraStatusPanel.SizingMode = PanelSizingMode.Automatic;
            ultraStatusPanel2.ProgressBarInfo.Maximum = 500;
            ultraStatusPanel2.Style = PanelStyle.ProgressBar;
            ultraStatusPanel2.Width = 300;
            ultraStatusPanel3.SizingMode = PanelSizingMode.Automatic;
            ultraStatusPanel3.ToolTipText = "Расчетный период";
            ultraStatusPanel3.WrapText = DefaultableBoolean.False;
            this.statusBar.Panels.AddRange(new UltraStatusPanel[]
            {
                ultraStatusPanel,
                ultraStatusPanel2,
                ultraStatusPanel3
            });
            this.statusBar.Size = new System.Drawing.Size(587, 23);
            this.statusBar.TabIndex = 16;
            this.statusBar.Text = "ultraStatusBar1";
            this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.OutlookExpress;

            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(587, 358);
            base.Controls.Add(this.ultraGrid);
            base.Controls.Add(this.ubSave);
            base.Controls.Add(this.ubClose);
            base.Controls.Add(this._FormAdditionalEntries_Toolbars_Dock_Area_Left);
            base.Controls.Add(this._FormAdditionalEntries_Toolbars_Dock_Area_Right);
            base.Controls.Add(this._FormAdditionalEntries_Toolbars_Dock_Area_Top);
            base.Controls.Add(this._FormAdditionalEntries_Toolbars_Dock_Area_Bottom);
            base.Controls.Add(this.statusBar);
            base.Icon = (Icon)resources.GetObject("$this.Icon");
            base.Name = "FormAdditionalEntries";
            this.Text = "Дополнительные реквизиты";
            base.FormClosing += new FormClosingEventHandler(this.FormAdditionalEntries_FormClosing);
            base.Load += new EventHandler(this.FormAdditionalEntries_Load);

            ((ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
            ((ISupportInitialize)(this.ultraGrid)).EndInit();
            base.ResumeLayout(false);
        }
    }
}

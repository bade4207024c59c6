using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinGrid;
using LanvoNo.SmartBudget.Forms.Properties;
using System.ComponentModel;

namespace LanvoNo.SmartBudget.Forms
{
	partial class FormBC
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("UltraToolbar1");
            Infragistics.Win.UltraWinToolbars.ButtonTool saveButtonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SaveButtonTool");
            Infragistics.Win.UltraWinToolbars.ButtonTool addRowButtonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("AddRowButtonTool");
            Infragistics.Win.UltraWinToolbars.ButtonTool removeRowButtonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RemoveRowButtonTool");
            Infragistics.Win.UltraWinToolbars.ButtonTool exitButtonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExitButtonTool");
            Infragistics.Win.UltraWinToolbars.ButtonTool saveButtonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SaveButtonTool");
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool exitButtonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExitButtonTool");
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool addRowButtonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("AddRowButtonTool");
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool removeRowButtonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RemoveRowButtonTool");
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBC));
            this.ultraTabStripControl = new Infragistics.Win.UltraWinTabControl.UltraTabStripControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            this.ultraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.utmBC = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._FormBC_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormBC_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormBC_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormBC_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabStripControl)).BeginInit();
            this.ultraTabStripControl.SuspendLayout();
            this.ultraTabSharedControlsPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.utmBC)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTabStripControl
            // 
            this.ultraTabStripControl.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabStripControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabStripControl.Location = new System.Drawing.Point(0, 26);
            this.ultraTabStripControl.Name = "ultraTabStripControl";
            this.ultraTabStripControl.SharedControls.AddRange(new System.Windows.Forms.Control[] {
            this.statusBar,
            this.ultraGrid});
            this.ultraTabStripControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabStripControl.Size = new System.Drawing.Size(668, 422);
            this.ultraTabStripControl.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Flat;
            this.ultraTabStripControl.TabIndex = 0;
            ultraTab1.Text = "Расходы";
            ultraTab2.Text = "Доходы";
            ultraTab3.Text = "Источники";
            this.ultraTabStripControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3});
            this.ultraTabStripControl.ViewStyle = Infragistics.Win.UltraWinTabControl.ViewStyle.Office2003;
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Controls.Add(this.statusBar);
            this.ultraTabSharedControlsPage1.Controls.Add(this.ultraGrid);
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(1, 20);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(666, 401);
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 378);
            this.statusBar.Name = "statusBar";
            ultraStatusPanel1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
            ultraStatusPanel2.ProgressBarInfo.Maximum = 500;
            ultraStatusPanel2.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.ProgressBar;
            ultraStatusPanel2.Width = 300;
            ultraStatusPanel3.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
            ultraStatusPanel3.ToolTipText = "Расчетный период";
            ultraStatusPanel3.WrapText = Infragistics.Win.DefaultableBoolean.False;
            this.statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            ultraStatusPanel1,
            ultraStatusPanel2,
            ultraStatusPanel3});
            this.statusBar.Size = new System.Drawing.Size(666, 23);
            this.statusBar.TabIndex = 1;
            this.statusBar.Text = "ultraStatusBar1";
            this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2003;
            // 
            // ultraGrid
            // 
            this.ultraGrid.AllowDrop = true;
            appearance15.BackColor = System.Drawing.SystemColors.Window;
            appearance15.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ultraGrid.DisplayLayout.Appearance = appearance15;
            this.ultraGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.ultraGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid.DisplayLayout.EmptyRowSettings.ShowEmptyRows = true;
            appearance1.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance1.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance1.BorderColor = System.Drawing.SystemColors.Window;
            this.ultraGrid.DisplayLayout.GroupByBox.Appearance = appearance1;
            appearance2.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ultraGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance2;
            this.ultraGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraGrid.DisplayLayout.GroupByBox.Hidden = true;
            appearance3.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance3.BackColor2 = System.Drawing.SystemColors.Control;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ultraGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance3;
            this.ultraGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.ultraGrid.DisplayLayout.MaxRowScrollRegions = 1;
            appearance4.BackColor = System.Drawing.SystemColors.Window;
            appearance4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ultraGrid.DisplayLayout.Override.ActiveCellAppearance = appearance4;
            appearance5.BackColor = System.Drawing.SystemColors.Highlight;
            appearance5.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ultraGrid.DisplayLayout.Override.ActiveRowAppearance = appearance5;
            this.ultraGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.TemplateOnBottom;
            this.ultraGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ultraGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance6.BackColor = System.Drawing.SystemColors.Window;
            this.ultraGrid.DisplayLayout.Override.CardAreaAppearance = appearance6;
            appearance7.BorderColor = System.Drawing.Color.Silver;
            appearance7.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ultraGrid.DisplayLayout.Override.CellAppearance = appearance7;
            this.ultraGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ultraGrid.DisplayLayout.Override.CellPadding = 0;
            appearance8.BackColor = System.Drawing.SystemColors.Control;
            appearance8.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance8.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance8.BorderColor = System.Drawing.SystemColors.Window;
            this.ultraGrid.DisplayLayout.Override.GroupByRowAppearance = appearance8;
            appearance9.TextHAlignAsString = "Left";
            this.ultraGrid.DisplayLayout.Override.HeaderAppearance = appearance9;
            this.ultraGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ultraGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance10.BackColor = System.Drawing.SystemColors.Window;
            appearance10.BorderColor = System.Drawing.Color.Silver;
            this.ultraGrid.DisplayLayout.Override.RowAppearance = appearance10;
            this.ultraGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            appearance11.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ultraGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance11;
            this.ultraGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ultraGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ultraGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ultraGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGrid.ExitEditModeOnLeave = false;
            this.ultraGrid.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.ultraGrid.Location = new System.Drawing.Point(0, 0);
            this.ultraGrid.Name = "ultraGrid";
            this.ultraGrid.Size = new System.Drawing.Size(666, 401);
            this.ultraGrid.TabIndex = 0;
            this.ultraGrid.Text = "BudgetClassification";
            this.ultraGrid.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnUpdate;
            this.ultraGrid.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.ultraGrid_BeforeRowsDeleted);
            // 
            // utmBC
            // 
            this.utmBC.DesignerFlags = 1;
            this.utmBC.DockWithinContainer = this;
            this.utmBC.LockToolbars = true;
            this.utmBC.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.utmBC.ShowQuickCustomizeButton = false;
            this.utmBC.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Text = "Панель инструментов";
            ultraToolbar1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            saveButtonTool1,
            addRowButtonTool1,
            removeRowButtonTool1,
            exitButtonTool1});
            this.utmBC.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            appearance21.Image = global::LanvoNo.SmartBudget.Forms.Properties.Resources.save;
            saveButtonTool2.SharedProps.AppearancesSmall.Appearance = appearance21;
            saveButtonTool2.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnToolbars;
            saveButtonTool2.SharedProps.ToolTipText = "Сохранить";
            appearance24.Image = global::LanvoNo.SmartBudget.Forms.Properties.Resources.exit;
            exitButtonTool2.SharedProps.AppearancesSmall.Appearance = appearance24;
            exitButtonTool2.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnToolbars;
            exitButtonTool2.SharedProps.ToolTipText = "Выход";
            appearance17.Image = global::LanvoNo.SmartBudget.Forms.Properties.Resources.add_element;
            addRowButtonTool2.SharedProps.AppearancesSmall.Appearance = appearance17;
            addRowButtonTool2.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnToolbars;
            addRowButtonTool2.SharedProps.ToolTipText = "Добавить строку";
            appearance19.Image = global::LanvoNo.SmartBudget.Forms.Properties.Resources.delete_element;
            removeRowButtonTool2.SharedProps.AppearancesSmall.Appearance = appearance19;
            removeRowButtonTool2.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnToolbars;
            removeRowButtonTool2.SharedProps.ToolTipText = "Удалить строку";
            this.utmBC.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            saveButtonTool2,
            exitButtonTool2,
            addRowButtonTool2,
            removeRowButtonTool2});
            this.utmBC.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ultraToolbarsManager_ToolClick);
            // 
            // _FormBC_Toolbars_Dock_Area_Left
            // 
            this._FormBC_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormBC_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FormBC_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FormBC_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormBC_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 26);
            this._FormBC_Toolbars_Dock_Area_Left.Name = "_FormBC_Toolbars_Dock_Area_Left";
            this._FormBC_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 422);
            this._FormBC_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmBC;
            // 
            // _FormBC_Toolbars_Dock_Area_Right
            // 
            this._FormBC_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormBC_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FormBC_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FormBC_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormBC_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(668, 26);
            this._FormBC_Toolbars_Dock_Area_Right.Name = "_FormBC_Toolbars_Dock_Area_Right";
            this._FormBC_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 422);
            this._FormBC_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmBC;
            // 
            // _FormBC_Toolbars_Dock_Area_Top
            // 
            this._FormBC_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormBC_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FormBC_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._FormBC_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormBC_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._FormBC_Toolbars_Dock_Area_Top.Name = "_FormBC_Toolbars_Dock_Area_Top";
            this._FormBC_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(668, 26);
            this._FormBC_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmBC;
            // 
            // _FormBC_Toolbars_Dock_Area_Bottom
            // 
            this._FormBC_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormBC_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FormBC_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FormBC_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormBC_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 448);
            this._FormBC_Toolbars_Dock_Area_Bottom.Name = "_FormBC_Toolbars_Dock_Area_Bottom";
            this._FormBC_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(668, 0);
            this._FormBC_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmBC;
            // 
            // FormBC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(668, 448);
            this.Controls.Add(this.ultraTabStripControl);
            this.Controls.Add(this._FormBC_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormBC_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormBC_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FormBC_Toolbars_Dock_Area_Bottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "FormBC";
            this.Text = "Бюджетная классификация";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FormBC_KeyPress);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormBC_FormClosing);
            this.Load += new System.EventHandler(this.FormBC_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabStripControl)).EndInit();
            this.ultraTabStripControl.ResumeLayout(false);
            this.ultraTabSharedControlsPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.utmBC)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion
		private UltraTabStripControl ultraTabStripControl;
		private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private UltraGrid ultraGrid;
		private UltraToolbarsManager utmBC;
		private UltraToolbarsDockArea _FormBC_Toolbars_Dock_Area_Left;
		private UltraToolbarsDockArea _FormBC_Toolbars_Dock_Area_Right;
		private UltraToolbarsDockArea _FormBC_Toolbars_Dock_Area_Top;
		private UltraToolbarsDockArea _FormBC_Toolbars_Dock_Area_Bottom;

		internal UltraStatusBar statusBar;
	}
}

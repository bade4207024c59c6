namespace LanvoNo.SmartBudget.Forms
{
	partial class FormEdit
	{
		private System.ComponentModel.IContainer components = null;
		private Infragistics.Win.UltraWinStatusBar.UltraStatusBar statusBar;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager utm;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea Toolbars_Dock_Area_Bottom;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager uttm;
		private System.Windows.Forms.Panel docPanel;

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
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("utbDocument");
			this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
			this.utm = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this.uttm = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			this.docPanel = new System.Windows.Forms.Panel();
			this.Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			((System.ComponentModel.ISupportInitialize)(this.utm)).BeginInit();
			this.SuspendLayout();
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 517);
			this.statusBar.Name = "statusBar";
			ultraStatusPanel1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
			ultraStatusPanel1.WrapText = Infragistics.Win.DefaultableBoolean.False;
			ultraStatusPanel2.ProgressBarInfo.Label = "Загрузка";
			ultraStatusPanel2.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.ProgressBar;
			ultraStatusPanel2.Width = 300;
			this.statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
			ultraStatusPanel1,
			ultraStatusPanel2});
			this.statusBar.Size = new System.Drawing.Size(760, 23);
			this.statusBar.TabIndex = 0;
			this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.WindowsXP;
			// 
			// utm
			// 
			this.utm.DesignerFlags = 1;
			this.utm.DockWithinContainer = this;
			this.utm.LockToolbars = true;
			this.utm.ShowQuickCustomizeButton = false;
			this.utm.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
			ultraToolbar1.DockedColumn = 0;
			ultraToolbar1.DockedRow = 0;
			ultraToolbar1.Text = "Документ";
			this.utm.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
			ultraToolbar1});
			this.utm.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			this.utm.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.utm_ToolClick);
			// 
			// uttm
			// 
			this.uttm.ContainingControl = this;
			// 
			// docPanel
			// 
			this.docPanel.AutoScroll = true;
			this.docPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.docPanel.Location = new System.Drawing.Point(0, 25);
			this.docPanel.Name = "docPanel";
			this.docPanel.Size = new System.Drawing.Size(760, 492);
			this.docPanel.TabIndex = 1;
			// 
			// Toolbars_Dock_Area_Left
			// 
			this.Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this.Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 25);
			this.Toolbars_Dock_Area_Left.Name = "Toolbars_Dock_Area_Left";
			this.Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 492);
			this.Toolbars_Dock_Area_Left.ToolbarsManager = this.utm;
			// 
			// Toolbars_Dock_Area_Right
			// 
			this.Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this.Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(760, 25);
			this.Toolbars_Dock_Area_Right.Name = "Toolbars_Dock_Area_Right";
			this.Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 492);
			this.Toolbars_Dock_Area_Right.ToolbarsManager = this.utm;
			// 
			// Toolbars_Dock_Area_Top
			// 
			this.Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this.Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this.Toolbars_Dock_Area_Top.Name = "Toolbars_Dock_Area_Top";
			this.Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(760, 25);
			this.Toolbars_Dock_Area_Top.ToolbarsManager = this.utm;
			// 
			// Toolbars_Dock_Area_Bottom
			// 
			this.Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this.Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 517);
			this.Toolbars_Dock_Area_Bottom.Name = "Toolbars_Dock_Area_Bottom";
			this.Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(760, 0);
			this.Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utm;
			// 
			// FormEdit
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(760, 540);
			this.Controls.Add(this.docPanel);
			this.Controls.Add(this.Toolbars_Dock_Area_Left);
			this.Controls.Add(this.Toolbars_Dock_Area_Right);
			this.Controls.Add(this.Toolbars_Dock_Area_Top);
			this.Controls.Add(this.Toolbars_Dock_Area_Bottom);
			this.Controls.Add(this.statusBar);
			this.Name = "FormEdit";
			this.Text = "Документ";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormEdit_FormClosing);
			this.Load += new System.EventHandler(this.FormEdit_Load);
			((System.ComponentModel.ISupportInitialize)(this.utm)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}

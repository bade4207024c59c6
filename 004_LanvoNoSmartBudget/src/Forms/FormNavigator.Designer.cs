namespace LanvoNo.SmartBudget.Forms
{
	partial class FormNavigator
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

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
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("utNavigator");
			Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ButtonTool1");
			Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ButtonTool2");
			Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("EDELoadDocument");
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormNavigator));
			this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
			this.utm = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this.FormNavigator_Fill_Panel = new System.Windows.Forms.Panel();
			this.utNavigator = new Infragistics.Win.UltraWinTree.UltraTree();
			this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tuningItem = new System.Windows.Forms.ToolStripMenuItem();
			this.Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			((System.ComponentModel.ISupportInitialize)(this.utm)).BeginInit();
			this.FormNavigator_Fill_Panel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.utNavigator)).BeginInit();
			this.contextMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 628);
			this.statusBar.Name = "statusBar";
			ultraStatusPanel1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
			ultraStatusPanel1.Width = 200;
			ultraStatusPanel1.WrapText = Infragistics.Win.DefaultableBoolean.False;
			ultraStatusPanel2.ProgressBarInfo.Label = "Загрузка дерева";
			ultraStatusPanel2.ProgressBarInfo.Maximum = 500;
			ultraStatusPanel2.ProgressBarInfo.Value = 20;
			ultraStatusPanel2.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.Progress;
			ultraStatusPanel2.Text = "Кэширование";
			ultraStatusPanel2.ToolTipText = "Кэширование данных...";
			ultraStatusPanel2.Width = 200;
			ultraStatusPanel3.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
			ultraStatusPanel3.ToolTipText = "Расчетный период";
			ultraStatusPanel3.WrapText = Infragistics.Win.DefaultableBoolean.False;
			this.statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            ultraStatusPanel1,
            ultraStatusPanel2,
            ultraStatusPanel3});
			this.statusBar.Size = new System.Drawing.Size(338, 23);
			this.statusBar.TabIndex = 0;
			this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2007;
			// 
			// utm
			// 
			this.utm.DesignerFlags = 1;
			this.utm.DockWithinContainer = this;
			this.utm.LockToolbars = true;
			this.utm.MenuAnimationStyle = Infragistics.Win.UltraWinToolbars.MenuAnimationStyle.SlideDown;
			this.utm.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
			this.utm.ShowFullMenusDelay = 500;
			this.utm.ShowQuickCustomizeButton = false;
			this.utm.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2007;
			ultraToolbar1.DockedColumn = 0;
			ultraToolbar1.DockedRow = 0;
			ultraToolbar1.Text = "Навигатор";
			this.utm.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
			this.utm.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			ButtonTool1.SharedPropsInternal.Caption = "ButtonTool1";
			ButtonTool2.SharedPropsInternal.Caption = "ButtonTool2";
			ButtonTool3.SharedPropsInternal.Caption = "EDELoadDocument";
			this.utm.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            ButtonTool1,
            ButtonTool2,
            ButtonTool3});
			this.utm.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.UtmNavigator_ToolClick);
			// 
			// FormNavigator_Fill_Panel
			// 
			this.FormNavigator_Fill_Panel.Controls.Add(this.utNavigator);
			this.FormNavigator_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
			this.FormNavigator_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FormNavigator_Fill_Panel.Location = new System.Drawing.Point(0, 20);
			this.FormNavigator_Fill_Panel.Name = "FormNavigator_Fill_Panel";
			this.FormNavigator_Fill_Panel.Size = new System.Drawing.Size(338, 608);
			this.FormNavigator_Fill_Panel.TabIndex = 1;
			// 
			// utNavigator
			// 
			this.utNavigator.ContextMenuStrip = this.contextMenu;
			this.utNavigator.Dock = System.Windows.Forms.DockStyle.Fill;
			this.utNavigator.Location = new System.Drawing.Point(0, 0);
			this.utNavigator.Name = "utNavigator";
			this.utNavigator.Size = new System.Drawing.Size(338, 608);
			this.utNavigator.TabIndex = 0;
			this.utNavigator.MouseDown += new System.Windows.Forms.MouseEventHandler(this.utNavigator_MouseDown);
			this.utNavigator.DoubleClick += new System.EventHandler(this.UtNavigator_DoubleClick);
			// 
			// contextMenu
			// 
			this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tuningItem});
			this.contextMenu.Name = "contextMenuStrip";
			this.contextMenu.Size = new System.Drawing.Size(152, 26);
			this.contextMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenu_ItemClicked);
			// 
			// tuningItem
			// 
			this.tuningItem.Name = "tuningItem";
			this.tuningItem.Size = new System.Drawing.Size(151, 22);
			this.tuningItem.Text = "&Настройка...";
			// 
			// Toolbars_Dock_Area_Left
			// 
			this.Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
			this.Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this.Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 20);
			this.Toolbars_Dock_Area_Left.Name = "Toolbars_Dock_Area_Left";
			this.Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 608);
			this.Toolbars_Dock_Area_Left.ToolbarsManager = this.utm;
			// 
			// Toolbars_Dock_Area_Right
			// 
			this.Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
			this.Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this.Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(338, 20);
			this.Toolbars_Dock_Area_Right.Name = "Toolbars_Dock_Area_Right";
			this.Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 608);
			this.Toolbars_Dock_Area_Right.ToolbarsManager = this.utm;
			// 
			// Toolbars_Dock_Area_Top
			// 
			this.Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
			this.Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this.Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this.Toolbars_Dock_Area_Top.Name = "Toolbars_Dock_Area_Top";
			this.Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(338, 20);
			this.Toolbars_Dock_Area_Top.ToolbarsManager = this.utm;
			// 
			// Toolbars_Dock_Area_Bottom
			// 
			this.Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
			this.Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this.Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 628);
			this.Toolbars_Dock_Area_Bottom.Name = "Toolbars_Dock_Area_Bottom";
			this.Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(338, 0);
			this.Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utm;
			// 
			// FormNavigator
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(338, 651);
			this.Controls.Add(this.FormNavigator_Fill_Panel);
			this.Controls.Add(this.Toolbars_Dock_Area_Left);
			this.Controls.Add(this.Toolbars_Dock_Area_Right);
			this.Controls.Add(this.Toolbars_Dock_Area_Top);
			this.Controls.Add(this.Toolbars_Dock_Area_Bottom);
			this.Controls.Add(this.statusBar);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "FormNavigator";
			this.Text = "Навигатор";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormNavigator_FormClosing);
			this.Load += new System.EventHandler(this.FormNavigator_Load);
			((System.ComponentModel.ISupportInitialize)(this.utm)).EndInit();
			this.FormNavigator_Fill_Panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.utNavigator)).EndInit();
			this.contextMenu.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private Infragistics.Win.UltraWinStatusBar.UltraStatusBar statusBar;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager utm;
		private System.Windows.Forms.Panel FormNavigator_Fill_Panel;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea Toolbars_Dock_Area_Bottom;
		private Infragistics.Win.UltraWinTree.UltraTree utNavigator;
		private System.Windows.Forms.ContextMenuStrip contextMenu;
		private System.Windows.Forms.ToolStripMenuItem tuningItem;
	}
}

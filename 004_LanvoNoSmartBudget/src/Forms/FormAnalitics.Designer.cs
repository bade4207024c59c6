namespace LanvoNo.SmartBudget.Forms
{
	partial class FormAnalitics
	{
		/// <summary>
		/// Контейнер компонентов формы
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Освобождение используемых ресурсов
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAnalitics));
			this.signsGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
			this.bwGetSigns = new System.ComponentModel.BackgroundWorker();
			this.setButton = new Infragistics.Win.Misc.UltraButton();
			this.quitButton = new Infragistics.Win.Misc.UltraButton();
			this.unsetAllButton = new Infragistics.Win.Misc.UltraButton();
			this.setAllButton = new Infragistics.Win.Misc.UltraButton();
			((System.ComponentModel.ISupportInitialize)(this.signsGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// signsGrid
			// 
			this.signsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.signsGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.signsGrid.Location = new System.Drawing.Point(12, 12);
			this.signsGrid.Name = "signsGrid";
			this.signsGrid.Size = new System.Drawing.Size(375, 419);
			this.signsGrid.TabIndex = 0;
			this.signsGrid.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.signsGrid_CellChange);
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 469);
			this.statusBar.Name = "statusBar";
			ultraStatusPanel1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
			ultraStatusPanel1.WrapText = Infragistics.Win.DefaultableBoolean.False;
			ultraStatusPanel2.ProgressBarInfo.Label = "Кэширование";
			ultraStatusPanel2.ProgressBarInfo.Maximum = 500;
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
			this.statusBar.Size = new System.Drawing.Size(399, 23);
			this.statusBar.TabIndex = 2;
			this.statusBar.Text = "ultraStatusBar1";
			this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2003;
			// 
			// setButton
			// 
			this.setButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.setButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
			this.setButton.Location = new System.Drawing.Point(203, 437);
			this.setButton.Name = "setButton";
			this.setButton.Size = new System.Drawing.Size(89, 23);
			this.setButton.TabIndex = 11;
			this.setButton.Tag = "";
			this.setButton.Text = "&Установить";
			this.setButton.Click += new System.EventHandler(this.setButton_Click);
			// 
			// quitButton
			// 
			this.quitButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.quitButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
			this.quitButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.quitButton.Location = new System.Drawing.Point(298, 437);
			this.quitButton.Name = "quitButton";
			this.quitButton.Size = new System.Drawing.Size(89, 23);
			this.quitButton.TabIndex = 12;
			this.quitButton.Tag = "";
			this.quitButton.Text = "&Выход";
			this.quitButton.Click += new System.EventHandler(this.quitButton_Click);
			// 
			// unsetAllButton
			// 
			this.unsetAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.unsetAllButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
			this.unsetAllButton.Location = new System.Drawing.Point(106, 437);
			this.unsetAllButton.Name = "unsetAllButton";
			this.unsetAllButton.Size = new System.Drawing.Size(89, 23);
			this.unsetAllButton.TabIndex = 14;
			this.unsetAllButton.Tag = "";
			this.unsetAllButton.Text = "&Снять все";
			this.unsetAllButton.Click += new System.EventHandler(this.UnsetAllButton_Click);
			// 
			// setAllButton
			// 
			this.setAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.setAllButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
			this.setAllButton.Location = new System.Drawing.Point(11, 437);
			this.setAllButton.Name = "setAllButton";
			this.setAllButton.Size = new System.Drawing.Size(89, 23);
			this.setAllButton.TabIndex = 13;
			this.setAllButton.Tag = "";
			this.setAllButton.Text = "&Отметить все";
			this.setAllButton.Click += new System.EventHandler(this.SetAllButton_Click);
			// 
			// FormAnalitics
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.quitButton;
			this.ClientSize = new System.Drawing.Size(399, 492);
			this.Controls.Add(this.unsetAllButton);
			this.Controls.Add(this.setAllButton);
			this.Controls.Add(this.quitButton);
			this.Controls.Add(this.setButton);
			this.Controls.Add(this.statusBar);
			this.Controls.Add(this.signsGrid);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(407, 27);
			this.Name = "FormAnalitics";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Аналитические признаки документа";
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FormAnalitics_KeyPress);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAnalitics_FormClosing);
			this.Load += new System.EventHandler(this.FormAnalitics_Load);
			((System.ComponentModel.ISupportInitialize)(this.signsGrid)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private Infragistics.Win.UltraWinGrid.UltraGrid signsGrid;
		private Infragistics.Win.UltraWinStatusBar.UltraStatusBar statusBar;
		private System.ComponentModel.BackgroundWorker bwGetSigns;
		private Infragistics.Win.Misc.UltraButton setButton;
		private Infragistics.Win.Misc.UltraButton quitButton;
		private Infragistics.Win.Misc.UltraButton unsetAllButton;
		private Infragistics.Win.Misc.UltraButton setAllButton;
	}
}

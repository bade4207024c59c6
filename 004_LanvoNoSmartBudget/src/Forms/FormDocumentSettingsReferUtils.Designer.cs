namespace LanvoNo.SmartBudget.Forms
{
	partial class FormDocumentSettingsReferUtils
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			this.paramsGrid = new System.Windows.Forms.DataGridView();
			this.searchPanel = new System.Windows.Forms.Panel();
			this.directionCheck = new System.Windows.Forms.CheckBox();
			this.continueCheck = new System.Windows.Forms.CheckBox();
			this.matchCheck = new System.Windows.Forms.CheckBox();
			this.rightPanel = new System.Windows.Forms.Panel();
			this.upButton = new System.Windows.Forms.Button();
			this.downButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.selectButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.paramsGrid)).BeginInit();
			this.searchPanel.SuspendLayout();
			this.rightPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// paramsGrid
			// 
			this.paramsGrid.AllowUserToAddRows = false;
			this.paramsGrid.AllowUserToDeleteRows = false;
			this.paramsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.paramsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.paramsGrid.MultiSelect = false;
			this.paramsGrid.Name = "paramsGrid";
			this.paramsGrid.RowHeadersVisible = false;
			// 
			// searchPanel
			// 
			this.searchPanel.Controls.Add(this.directionCheck);
			this.searchPanel.Controls.Add(this.continueCheck);
			this.searchPanel.Controls.Add(this.matchCheck);
			this.searchPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.searchPanel.Height = 30;
			this.searchPanel.Name = "searchPanel";
			this.searchPanel.Visible = false;
			// 
			// directionCheck
			// 
			this.directionCheck.Location = new System.Drawing.Point(8, 6);
			this.directionCheck.Name = "directionCheck";
			this.directionCheck.Size = new System.Drawing.Size(140, 20);
			// 
			// continueCheck
			// 
			this.continueCheck.Location = new System.Drawing.Point(150, 6);
			this.continueCheck.Name = "continueCheck";
			this.continueCheck.Size = new System.Drawing.Size(150, 20);
			// 
			// matchCheck
			// 
			this.matchCheck.Location = new System.Drawing.Point(302, 6);
			this.matchCheck.Name = "matchCheck";
			this.matchCheck.Size = new System.Drawing.Size(150, 20);
			// 
			// rightPanel
			// 
			this.rightPanel.Controls.Add(this.upButton);
			this.rightPanel.Controls.Add(this.downButton);
			this.rightPanel.Controls.Add(this.okButton);
			this.rightPanel.Controls.Add(this.selectButton);
			this.rightPanel.Controls.Add(this.cancelButton);
			this.rightPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.rightPanel.Name = "rightPanel";
			this.rightPanel.Width = 100;
			// 
			// upButton
			// 
			this.upButton.Location = new System.Drawing.Point(8, 8);
			this.upButton.Name = "upButton";
			this.upButton.Size = new System.Drawing.Size(85, 24);
			this.upButton.Text = "Выше";
			this.upButton.Visible = false;
			this.upButton.Click += new System.EventHandler(this.upButton_Click);
			// 
			// downButton
			// 
			this.downButton.Location = new System.Drawing.Point(8, 38);
			this.downButton.Name = "downButton";
			this.downButton.Size = new System.Drawing.Size(85, 24);
			this.downButton.Text = "Ниже";
			this.downButton.Visible = false;
			this.downButton.Click += new System.EventHandler(this.downButton_Click);
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(8, 80);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(85, 24);
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// selectButton
			// 
			this.selectButton.Location = new System.Drawing.Point(8, 110);
			this.selectButton.Name = "selectButton";
			this.selectButton.Size = new System.Drawing.Size(85, 24);
			this.selectButton.Text = "Отметить";
			this.selectButton.Visible = false;
			this.selectButton.Click += new System.EventHandler(this.selectButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(8, 140);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(85, 24);
			this.cancelButton.Text = "Отмена";
			// 
			// FormDocumentSettingsReferUtils
			// 
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(560, 320);
			this.Controls.Add(this.paramsGrid);
			this.Controls.Add(this.searchPanel);
			this.Controls.Add(this.rightPanel);
			this.Name = "FormDocumentSettingsReferUtils";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.FormDocumentSettingsReferUtils_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDocumentSettingsReferUtils_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.paramsGrid)).EndInit();
			this.searchPanel.ResumeLayout(false);
			this.rightPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.DataGridView paramsGrid;
		private System.Windows.Forms.Panel searchPanel;
		private System.Windows.Forms.CheckBox directionCheck;
		private System.Windows.Forms.CheckBox continueCheck;
		private System.Windows.Forms.CheckBox matchCheck;
		private System.Windows.Forms.Panel rightPanel;
		private System.Windows.Forms.Button upButton;
		private System.Windows.Forms.Button downButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button selectButton;
		private System.Windows.Forms.Button cancelButton;
	}
}

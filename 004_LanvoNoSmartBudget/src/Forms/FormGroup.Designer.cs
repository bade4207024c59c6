namespace LanvoNo.SmartBudget.Forms
{
	partial class FormGroup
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
			this.groupGrid = new System.Windows.Forms.DataGridView();
			this.rightPanel = new System.Windows.Forms.Panel();
			this.upButton = new System.Windows.Forms.Button();
			this.downButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.groupGrid)).BeginInit();
			this.rightPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupGrid
			// 
			this.groupGrid.AllowUserToAddRows = false;
			this.groupGrid.AllowUserToDeleteRows = false;
			this.groupGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupGrid.MultiSelect = false;
			this.groupGrid.Name = "groupGrid";
			this.groupGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			// 
			// rightPanel
			// 
			this.rightPanel.Controls.Add(this.upButton);
			this.rightPanel.Controls.Add(this.downButton);
			this.rightPanel.Controls.Add(this.okButton);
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
			this.upButton.Click += new System.EventHandler(this.upButton_Click);
			// 
			// downButton
			// 
			this.downButton.Location = new System.Drawing.Point(8, 38);
			this.downButton.Name = "downButton";
			this.downButton.Size = new System.Drawing.Size(85, 24);
			this.downButton.Text = "Ниже";
			this.downButton.Click += new System.EventHandler(this.downButton_Click);
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(8, 90);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(85, 24);
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(8, 120);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(85, 24);
			this.cancelButton.Text = "Отмена";
			// 
			// FormGroup
			// 
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(560, 320);
			this.Controls.Add(this.groupGrid);
			this.Controls.Add(this.rightPanel);
			this.Name = "FormGroup";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Группировка";
			this.Load += new System.EventHandler(this.FormGroup_Load);
			((System.ComponentModel.ISupportInitialize)(this.groupGrid)).EndInit();
			this.rightPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.DataGridView groupGrid;
		private System.Windows.Forms.Panel rightPanel;
		private System.Windows.Forms.Button upButton;
		private System.Windows.Forms.Button downButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
	}
}

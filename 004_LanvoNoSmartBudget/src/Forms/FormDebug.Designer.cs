namespace LanvoNo.SmartBudget.Forms
{
	partial class FormDebug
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
			this.topPanel = new System.Windows.Forms.Panel();
			this.rowsLabel = new System.Windows.Forms.Label();
			this.tablesCombo = new System.Windows.Forms.ComboBox();
			this.dataGrid = new System.Windows.Forms.DataGridView();
			this.topPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// topPanel
			// 
			this.topPanel.Controls.Add(this.rowsLabel);
			this.topPanel.Controls.Add(this.tablesCombo);
			this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.topPanel.Height = 32;
			this.topPanel.Name = "topPanel";
			// 
			// tablesCombo
			// 
			this.tablesCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.tablesCombo.Location = new System.Drawing.Point(6, 5);
			this.tablesCombo.Name = "tablesCombo";
			this.tablesCombo.Size = new System.Drawing.Size(250, 21);
			this.tablesCombo.SelectedIndexChanged += new System.EventHandler(this.tablesCombo_SelectedIndexChanged);
			// 
			// rowsLabel
			// 
			this.rowsLabel.AutoSize = true;
			this.rowsLabel.Location = new System.Drawing.Point(270, 9);
			this.rowsLabel.Name = "rowsLabel";
			// 
			// dataGrid
			// 
			this.dataGrid.AllowUserToAddRows = false;
			this.dataGrid.AllowUserToDeleteRows = false;
			this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.ReadOnly = true;
			// 
			// FormDebug
			// 
			this.ClientSize = new System.Drawing.Size(700, 450);
			this.Controls.Add(this.dataGrid);
			this.Controls.Add(this.topPanel);
			this.Name = "FormDebug";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Отладка: данные";
			this.Load += new System.EventHandler(this.FormDebug_Load);
			this.topPanel.ResumeLayout(false);
			this.topPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Panel topPanel;
		private System.Windows.Forms.Label rowsLabel;
		private System.Windows.Forms.ComboBox tablesCombo;
		private System.Windows.Forms.DataGridView dataGrid;
	}
}

namespace LanvoNo.SmartBudget.Forms
{
	partial class FormDictionaryContent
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
			this.dataGrid = new System.Windows.Forms.DataGridView();
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.markAllButton = new System.Windows.Forms.Button();
			this.unmarkAllButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			this.buttonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataGrid
			// 
			this.dataGrid.AllowUserToAddRows = false;
			this.dataGrid.AllowUserToDeleteRows = false;
			this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid.MultiSelect = false;
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGrid.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dataGrid_DataBindingComplete);
			this.dataGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellContentClick);
			this.dataGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellDoubleClick);
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.Add(this.markAllButton);
			this.buttonPanel.Controls.Add(this.unmarkAllButton);
			this.buttonPanel.Controls.Add(this.okButton);
			this.buttonPanel.Controls.Add(this.cancelButton);
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonPanel.Size = new System.Drawing.Size(600, 40);
			this.buttonPanel.Name = "buttonPanel";
			// 
			// markAllButton
			// 
			this.markAllButton.Location = new System.Drawing.Point(8, 8);
			this.markAllButton.Name = "markAllButton";
			this.markAllButton.Size = new System.Drawing.Size(110, 24);
			this.markAllButton.Text = "Отметить все";
			this.markAllButton.Click += new System.EventHandler(this.markAllButton_Click);
			// 
			// unmarkAllButton
			// 
			this.unmarkAllButton.Location = new System.Drawing.Point(124, 8);
			this.unmarkAllButton.Name = "unmarkAllButton";
			this.unmarkAllButton.Size = new System.Drawing.Size(110, 24);
			this.unmarkAllButton.Text = "Снять отметки";
			this.unmarkAllButton.Click += new System.EventHandler(this.unmarkAllButton_Click);
			// 
			// okButton
			// 
			this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.okButton.Location = new System.Drawing.Point(414, 8);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(85, 24);
			this.okButton.Text = "Выбрать";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(505, 8);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(85, 24);
			this.cancelButton.Text = "Отмена";
			// 
			// FormDictionaryContent
			// 
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(600, 420);
			this.Controls.Add(this.dataGrid);
			this.Controls.Add(this.buttonPanel);
			this.Name = "FormDictionaryContent";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.FormDictionaryContent_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			this.buttonPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.DataGridView dataGrid;
		private System.Windows.Forms.Panel buttonPanel;
		private System.Windows.Forms.Button markAllButton;
		private System.Windows.Forms.Button unmarkAllButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
	}
}

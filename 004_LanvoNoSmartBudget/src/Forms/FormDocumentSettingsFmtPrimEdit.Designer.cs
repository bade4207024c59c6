namespace LanvoNo.SmartBudget.Forms
{
	partial class FormDocumentSettingsFmtPrimEdit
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
			this.fieldsList = new System.Windows.Forms.ListBox();
			this.addButton = new System.Windows.Forms.Button();
			this.removeButton = new System.Windows.Forms.Button();
			this.upButton = new System.Windows.Forms.Button();
			this.downButton = new System.Windows.Forms.Button();
			this.itemsGrid = new System.Windows.Forms.DataGridView();
			this.fieldColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.value1Column = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.value2Column = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.numberColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.optionsPanel = new System.Windows.Forms.Panel();
			this.okButton = new System.Windows.Forms.Button();
			this.applyButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.itemsGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// fieldsList
			// 
			this.fieldsList.Location = new System.Drawing.Point(8, 8);
			this.fieldsList.Name = "fieldsList";
			this.fieldsList.Size = new System.Drawing.Size(200, 290);
			this.fieldsList.DoubleClick += new System.EventHandler(this.addButton_Click);
			// 
			// addButton
			// 
			this.addButton.Location = new System.Drawing.Point(214, 40);
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(36, 24);
			this.addButton.Text = ">";
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// removeButton
			// 
			this.removeButton.Location = new System.Drawing.Point(214, 70);
			this.removeButton.Name = "removeButton";
			this.removeButton.Size = new System.Drawing.Size(36, 24);
			this.removeButton.Text = "<";
			this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
			// 
			// upButton
			// 
			this.upButton.Location = new System.Drawing.Point(214, 120);
			this.upButton.Name = "upButton";
			this.upButton.Size = new System.Drawing.Size(36, 24);
			this.upButton.Text = "▲";
			this.upButton.Click += new System.EventHandler(this.upButton_Click);
			// 
			// downButton
			// 
			this.downButton.Location = new System.Drawing.Point(214, 150);
			this.downButton.Name = "downButton";
			this.downButton.Size = new System.Drawing.Size(36, 24);
			this.downButton.Text = "▼";
			this.downButton.Click += new System.EventHandler(this.downButton_Click);
			// 
			// itemsGrid
			// 
			this.itemsGrid.AllowUserToAddRows = false;
			this.itemsGrid.AllowUserToDeleteRows = false;
			this.itemsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.fieldColumn, this.value1Column, this.value2Column, this.numberColumn });
			this.itemsGrid.Location = new System.Drawing.Point(256, 8);
			this.itemsGrid.MultiSelect = false;
			this.itemsGrid.Name = "itemsGrid";
			this.itemsGrid.RowHeadersVisible = false;
			this.itemsGrid.Size = new System.Drawing.Size(330, 290);
			this.fieldColumn.HeaderText = "Поле";
			this.fieldColumn.ReadOnly = true;
			this.fieldColumn.Width = 130;
			this.value1Column.HeaderText = "Значение 1";
			this.value1Column.Width = 70;
			this.value2Column.HeaderText = "Значение 2";
			this.value2Column.Width = 70;
			this.numberColumn.HeaderText = "Номер";
			this.numberColumn.Width = 55;
			// 
			// optionsPanel
			// 
			this.optionsPanel.AutoScroll = true;
			this.optionsPanel.Location = new System.Drawing.Point(592, 8);
			this.optionsPanel.Name = "optionsPanel";
			this.optionsPanel.Size = new System.Drawing.Size(270, 290);
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(595, 306);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(85, 24);
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// applyButton
			// 
			this.applyButton.Location = new System.Drawing.Point(686, 306);
			this.applyButton.Name = "applyButton";
			this.applyButton.Size = new System.Drawing.Size(85, 24);
			this.applyButton.Text = "Применить";
			this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(777, 306);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(85, 24);
			this.cancelButton.Text = "Отмена";
			// 
			// FormDocumentSettingsFmtPrimEdit
			// 
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(870, 338);
			this.Controls.Add(this.fieldsList);
			this.Controls.Add(this.addButton);
			this.Controls.Add(this.removeButton);
			this.Controls.Add(this.upButton);
			this.Controls.Add(this.downButton);
			this.Controls.Add(this.itemsGrid);
			this.Controls.Add(this.optionsPanel);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.applyButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormDocumentSettingsFmtPrimEdit";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Поле формата строки";
			this.Load += new System.EventHandler(this.FormDocumentSettingsFmtPrimEdit_Load);
			((System.ComponentModel.ISupportInitialize)(this.itemsGrid)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.ListBox fieldsList;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.Button removeButton;
		private System.Windows.Forms.Button upButton;
		private System.Windows.Forms.Button downButton;
		private System.Windows.Forms.DataGridView itemsGrid;
		private System.Windows.Forms.DataGridViewTextBoxColumn fieldColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn value1Column;
		private System.Windows.Forms.DataGridViewTextBoxColumn value2Column;
		private System.Windows.Forms.DataGridViewTextBoxColumn numberColumn;
		private System.Windows.Forms.Panel optionsPanel;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button applyButton;
		private System.Windows.Forms.Button cancelButton;
	}
}

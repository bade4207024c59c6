namespace LanvoNo.SmartBudget.Forms
{
	partial class FormLoadCompare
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
			this.messageLabel = new System.Windows.Forms.Label();
			this.diffList = new System.Windows.Forms.ListView();
			this.paramColumn = new System.Windows.Forms.ColumnHeader();
			this.savedColumn = new System.Windows.Forms.ColumnHeader();
			this.currentColumn = new System.Windows.Forms.ColumnHeader();
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.loadButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.buttonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// messageLabel
			// 
			this.messageLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.messageLabel.Height = 40;
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Padding = new System.Windows.Forms.Padding(6);
			this.messageLabel.Text = "Сохраненные данные получены при других параметрах. Все равно загрузить их?";
			// 
			// diffList
			// 
			this.diffList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.paramColumn, this.savedColumn, this.currentColumn });
			this.diffList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.diffList.FullRowSelect = true;
			this.diffList.Name = "diffList";
			this.diffList.View = System.Windows.Forms.View.Details;
			this.paramColumn.Text = "Параметр";
			this.paramColumn.Width = 160;
			this.savedColumn.Text = "При сохранении";
			this.savedColumn.Width = 160;
			this.currentColumn.Text = "Сейчас";
			this.currentColumn.Width = 160;
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.Add(this.loadButton);
			this.buttonPanel.Controls.Add(this.cancelButton);
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonPanel.Size = new System.Drawing.Size(504, 40);
			this.buttonPanel.Name = "buttonPanel";
			// 
			// loadButton
			// 
			this.loadButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.loadButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.loadButton.Location = new System.Drawing.Point(310, 8);
			this.loadButton.Name = "loadButton";
			this.loadButton.Size = new System.Drawing.Size(90, 24);
			this.loadButton.Text = "Загрузить";
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.No;
			this.cancelButton.Location = new System.Drawing.Point(406, 8);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(90, 24);
			this.cancelButton.Text = "Отмена";
			// 
			// FormLoadCompare
			// 
			this.AcceptButton = this.loadButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(504, 260);
			this.Controls.Add(this.diffList);
			this.Controls.Add(this.messageLabel);
			this.Controls.Add(this.buttonPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormLoadCompare";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Загрузка сохраненных данных";
			this.buttonPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Label messageLabel;
		private System.Windows.Forms.ListView diffList;
		private System.Windows.Forms.ColumnHeader paramColumn;
		private System.Windows.Forms.ColumnHeader savedColumn;
		private System.Windows.Forms.ColumnHeader currentColumn;
		private System.Windows.Forms.Panel buttonPanel;
		private System.Windows.Forms.Button loadButton;
		private System.Windows.Forms.Button cancelButton;
	}
}

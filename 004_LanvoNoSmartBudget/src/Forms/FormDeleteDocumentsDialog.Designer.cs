namespace LanvoNo.SmartBudget.Forms
{
	partial class FormDeleteDocumentsDialog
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
			this.localRadio = new System.Windows.Forms.RadioButton();
			this.serverRadio = new System.Windows.Forms.RadioButton();
			this.allRadio = new System.Windows.Forms.RadioButton();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// messageLabel
			// 
			this.messageLabel.Location = new System.Drawing.Point(12, 9);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size(330, 32);
			this.messageLabel.Text = "Среди отмеченных есть локальные и серверные документы. Какие удалить?";
			// 
			// localRadio
			// 
			this.localRadio.Location = new System.Drawing.Point(20, 46);
			this.localRadio.Name = "localRadio";
			this.localRadio.Size = new System.Drawing.Size(300, 20);
			this.localRadio.Text = "Только локальные";
			// 
			// serverRadio
			// 
			this.serverRadio.Location = new System.Drawing.Point(20, 70);
			this.serverRadio.Name = "serverRadio";
			this.serverRadio.Size = new System.Drawing.Size(300, 20);
			this.serverRadio.Text = "Только на сервере";
			// 
			// allRadio
			// 
			this.allRadio.Checked = true;
			this.allRadio.Location = new System.Drawing.Point(20, 94);
			this.allRadio.Name = "allRadio";
			this.allRadio.Size = new System.Drawing.Size(300, 20);
			this.allRadio.Text = "Локальные и на сервере";
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(166, 126);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(85, 24);
			this.okButton.Text = "Удалить";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(257, 126);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(85, 24);
			this.cancelButton.Text = "Отмена";
			// 
			// FormDeleteDocumentsDialog
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(354, 162);
			this.Controls.Add(this.messageLabel);
			this.Controls.Add(this.localRadio);
			this.Controls.Add(this.serverRadio);
			this.Controls.Add(this.allRadio);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormDeleteDocumentsDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Удаление документов";
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Label messageLabel;
		private System.Windows.Forms.RadioButton localRadio;
		private System.Windows.Forms.RadioButton serverRadio;
		private System.Windows.Forms.RadioButton allRadio;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
	}
}

namespace LanvoNo.SmartBudget.Forms
{
	partial class FormMoveNodeQuery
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
			this.captionLabel = new System.Windows.Forms.Label();
			this.lbLevels = new System.Windows.Forms.ListBox();
			this.lbLevelsKeys = new System.Windows.Forms.ListBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// captionLabel
			// 
			this.captionLabel.AutoSize = true;
			this.captionLabel.Location = new System.Drawing.Point(10, 8);
			this.captionLabel.Name = "captionLabel";
			this.captionLabel.Text = "Выберите уровень:";
			// 
			// lbLevels
			// 
			this.lbLevels.Location = new System.Drawing.Point(10, 28);
			this.lbLevels.Name = "lbLevels";
			this.lbLevels.Size = new System.Drawing.Size(280, 186);
			this.lbLevels.DoubleClick += new System.EventHandler(this.lbLevels_DoubleClick);
			// 
			// lbLevelsKeys
			// 
			this.lbLevelsKeys.Location = new System.Drawing.Point(10, 28);
			this.lbLevelsKeys.Name = "lbLevelsKeys";
			this.lbLevelsKeys.Size = new System.Drawing.Size(10, 10);
			this.lbLevelsKeys.Visible = false;
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(114, 224);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(85, 24);
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(205, 224);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(85, 24);
			this.cancelButton.Text = "Отмена";
			// 
			// FormMoveNodeQuery
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(300, 258);
			this.Controls.Add(this.captionLabel);
			this.Controls.Add(this.lbLevels);
			this.Controls.Add(this.lbLevelsKeys);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormMoveNodeQuery";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Перемещение элемента";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label captionLabel;
		private System.Windows.Forms.ListBox lbLevels;
		private System.Windows.Forms.ListBox lbLevelsKeys;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
	}
}

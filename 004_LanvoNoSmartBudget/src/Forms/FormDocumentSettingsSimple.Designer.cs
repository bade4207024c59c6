namespace LanvoNo.SmartBudget.Forms
{
	partial class FormDocumentSettingsSimple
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
			this.valueText = new System.Windows.Forms.TextBox();
			this.browseButton = new System.Windows.Forms.Button();
			this.bitCheck = new System.Windows.Forms.CheckBox();
			this.caseCombo = new System.Windows.Forms.ComboBox();
			this.mcaseList = new System.Windows.Forms.CheckedListBox();
			this.datePicker = new System.Windows.Forms.DateTimePicker();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// captionLabel
			// 
			this.captionLabel.Location = new System.Drawing.Point(10, 8);
			this.captionLabel.Name = "captionLabel";
			this.captionLabel.Size = new System.Drawing.Size(380, 32);
			// 
			// valueText
			// 
			this.valueText.Location = new System.Drawing.Point(10, 44);
			this.valueText.Name = "valueText";
			this.valueText.Size = new System.Drawing.Size(345, 20);
			this.valueText.Visible = false;
			// 
			// browseButton
			// 
			this.browseButton.Location = new System.Drawing.Point(360, 43);
			this.browseButton.Name = "browseButton";
			this.browseButton.Size = new System.Drawing.Size(30, 22);
			this.browseButton.Text = "...";
			this.browseButton.Visible = false;
			this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
			// 
			// bitCheck
			// 
			this.bitCheck.Location = new System.Drawing.Point(10, 44);
			this.bitCheck.Name = "bitCheck";
			this.bitCheck.Size = new System.Drawing.Size(380, 20);
			this.bitCheck.ThreeState = true;
			this.bitCheck.Visible = false;
			// 
			// caseCombo
			// 
			this.caseCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.caseCombo.Location = new System.Drawing.Point(10, 44);
			this.caseCombo.Name = "caseCombo";
			this.caseCombo.Size = new System.Drawing.Size(380, 21);
			this.caseCombo.Visible = false;
			// 
			// mcaseList
			// 
			this.mcaseList.CheckOnClick = true;
			this.mcaseList.Location = new System.Drawing.Point(10, 44);
			this.mcaseList.Name = "mcaseList";
			this.mcaseList.Size = new System.Drawing.Size(380, 124);
			this.mcaseList.Visible = false;
			// 
			// datePicker
			// 
			this.datePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.datePicker.Location = new System.Drawing.Point(10, 44);
			this.datePicker.Name = "datePicker";
			this.datePicker.Size = new System.Drawing.Size(150, 20);
			this.datePicker.Visible = false;
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(214, 178);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(85, 24);
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(305, 178);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(85, 24);
			this.cancelButton.Text = "Отмена";
			// 
			// FormDocumentSettingsSimple
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(400, 212);
			this.Controls.Add(this.captionLabel);
			this.Controls.Add(this.valueText);
			this.Controls.Add(this.browseButton);
			this.Controls.Add(this.bitCheck);
			this.Controls.Add(this.caseCombo);
			this.Controls.Add(this.mcaseList);
			this.Controls.Add(this.datePicker);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormDocumentSettingsSimple";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Значение настройки";
			this.Load += new System.EventHandler(this.FormDocumentSettingsSimple_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label captionLabel;
		private System.Windows.Forms.TextBox valueText;
		private System.Windows.Forms.Button browseButton;
		private System.Windows.Forms.CheckBox bitCheck;
		private System.Windows.Forms.ComboBox caseCombo;
		private System.Windows.Forms.CheckedListBox mcaseList;
		private System.Windows.Forms.DateTimePicker datePicker;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
	}
}

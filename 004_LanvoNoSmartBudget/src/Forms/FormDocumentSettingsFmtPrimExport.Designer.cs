namespace LanvoNo.SmartBudget.Forms
{
	partial class FormDocumentSettingsFmtPrimExport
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
			this.docsGroup = new System.Windows.Forms.GroupBox();
			this.paramsGroup = new System.Windows.Forms.GroupBox();
			this.doc0401003Check = new System.Windows.Forms.CheckBox();
			this.doc0401002Check = new System.Windows.Forms.CheckBox();
			this.doc7700118Check = new System.Windows.Forms.CheckBox();
			this.doc7700116Check = new System.Windows.Forms.CheckBox();
			this.sendCheck = new System.Windows.Forms.CheckBox();
			this.recvCheck = new System.Windows.Forms.CheckBox();
			this.fmtCheck = new System.Windows.Forms.CheckBox();
			this.selectCheck = new System.Windows.Forms.CheckBox();
			this.exportButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.saveDialog = new System.Windows.Forms.SaveFileDialog();
			this.docsGroup.SuspendLayout();
			this.paramsGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// docsGroup
			// 
			this.docsGroup.Location = new System.Drawing.Point(8, 8);
			this.docsGroup.Name = "docsGroup";
			this.docsGroup.Size = new System.Drawing.Size(260, 120);
			this.docsGroup.Text = "Документы";
			// 
			// paramsGroup
			// 
			this.paramsGroup.Location = new System.Drawing.Point(276, 8);
			this.paramsGroup.Name = "paramsGroup";
			this.paramsGroup.Size = new System.Drawing.Size(260, 120);
			this.paramsGroup.Text = "Настройки";
			// 
			// doc0401003Check
			// 
			this.doc0401003Check.Location = new System.Drawing.Point(10, 20);
			this.doc0401003Check.Name = "doc0401003Check";
			this.doc0401003Check.Size = new System.Drawing.Size(240, 20);
			this.doc0401003Check.Text = "Платежное поручение (0401003)";
			this.docsGroup.Controls.Add(this.doc0401003Check);
			// 
			// doc0401002Check
			// 
			this.doc0401002Check.Location = new System.Drawing.Point(10, 44);
			this.doc0401002Check.Name = "doc0401002Check";
			this.doc0401002Check.Size = new System.Drawing.Size(240, 20);
			this.doc0401002Check.Text = "Платежное поручение (0401002)";
			this.docsGroup.Controls.Add(this.doc0401002Check);
			// 
			// doc7700118Check
			// 
			this.doc7700118Check.Location = new System.Drawing.Point(10, 68);
			this.doc7700118Check.Name = "doc7700118Check";
			this.doc7700118Check.Size = new System.Drawing.Size(240, 20);
			this.doc7700118Check.Text = "Документ 7700118_N";
			this.docsGroup.Controls.Add(this.doc7700118Check);
			// 
			// doc7700116Check
			// 
			this.doc7700116Check.Location = new System.Drawing.Point(10, 92);
			this.doc7700116Check.Name = "doc7700116Check";
			this.doc7700116Check.Size = new System.Drawing.Size(240, 20);
			this.doc7700116Check.Text = "Документ 7700116";
			this.docsGroup.Controls.Add(this.doc7700116Check);
			// 
			// sendCheck
			// 
			this.sendCheck.Location = new System.Drawing.Point(10, 20);
			this.sendCheck.Name = "sendCheck";
			this.sendCheck.Size = new System.Drawing.Size(240, 20);
			this.sendCheck.Text = "Формат отправки";
			this.paramsGroup.Controls.Add(this.sendCheck);
			// 
			// recvCheck
			// 
			this.recvCheck.Location = new System.Drawing.Point(10, 44);
			this.recvCheck.Name = "recvCheck";
			this.recvCheck.Size = new System.Drawing.Size(240, 20);
			this.recvCheck.Text = "Формат приема";
			this.paramsGroup.Controls.Add(this.recvCheck);
			// 
			// fmtCheck
			// 
			this.fmtCheck.Location = new System.Drawing.Point(10, 68);
			this.fmtCheck.Name = "fmtCheck";
			this.fmtCheck.Size = new System.Drawing.Size(240, 20);
			this.fmtCheck.Text = "Формат строки";
			this.paramsGroup.Controls.Add(this.fmtCheck);
			// 
			// selectCheck
			// 
			this.selectCheck.Location = new System.Drawing.Point(10, 92);
			this.selectCheck.Name = "selectCheck";
			this.selectCheck.Size = new System.Drawing.Size(240, 20);
			this.selectCheck.Text = "Запрос выборки полей";
			this.paramsGroup.Controls.Add(this.selectCheck);
			// 
			// exportButton
			// 
			this.exportButton.Location = new System.Drawing.Point(360, 136);
			this.exportButton.Name = "exportButton";
			this.exportButton.Size = new System.Drawing.Size(85, 24);
			this.exportButton.Text = "Выгрузить";
			this.exportButton.Click += new System.EventHandler(this.exportButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(451, 136);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(85, 24);
			this.cancelButton.Text = "Закрыть";
			// 
			// saveDialog
			// 
			this.saveDialog.DefaultExt = "sql";
			this.saveDialog.Filter = "Скрипт (*.sql)|*.sql|Все файлы (*.*)|*.*";
			this.saveDialog.Title = "Выгрузка настроек";
			// 
			// FormDocumentSettingsFmtPrimExport
			// 
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(544, 168);
			this.Controls.Add(this.docsGroup);
			this.Controls.Add(this.paramsGroup);
			this.Controls.Add(this.exportButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormDocumentSettingsFmtPrimExport";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Выгрузка настроек форматов";
			this.docsGroup.ResumeLayout(false);
			this.paramsGroup.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.GroupBox docsGroup;
		private System.Windows.Forms.GroupBox paramsGroup;
		private System.Windows.Forms.CheckBox doc0401003Check;
		private System.Windows.Forms.CheckBox doc0401002Check;
		private System.Windows.Forms.CheckBox doc7700118Check;
		private System.Windows.Forms.CheckBox doc7700116Check;
		private System.Windows.Forms.CheckBox sendCheck;
		private System.Windows.Forms.CheckBox recvCheck;
		private System.Windows.Forms.CheckBox fmtCheck;
		private System.Windows.Forms.CheckBox selectCheck;
		private System.Windows.Forms.Button exportButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.SaveFileDialog saveDialog;
	}
}

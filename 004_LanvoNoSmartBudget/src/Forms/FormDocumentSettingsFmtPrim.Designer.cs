namespace LanvoNo.SmartBudget.Forms
{
	partial class FormDocumentSettingsFmtPrim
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
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.newFieldButton = new System.Windows.Forms.ToolStripButton();
			this.editFieldButton = new System.Windows.Forms.ToolStripButton();
			this.addButton = new System.Windows.Forms.ToolStripButton();
			this.deleteButton = new System.Windows.Forms.ToolStripButton();
			this.copyButton = new System.Windows.Forms.ToolStripButton();
			this.pasteButton = new System.Windows.Forms.ToolStripButton();
			this.queryButton = new System.Windows.Forms.ToolStripButton();
			this.exportButton = new System.Windows.Forms.ToolStripButton();
			this.saveButton = new System.Windows.Forms.ToolStripButton();
			this.closeButton = new System.Windows.Forms.ToolStripButton();
			this.formatTree = new Infragistics.Win.UltraWinTree.UltraTree();
			this.editPanel = new System.Windows.Forms.Panel();
			this.fieldPanel = new System.Windows.Forms.GroupBox();
			this.fieldNameText = new System.Windows.Forms.TextBox();
			this.functionPanel = new System.Windows.Forms.GroupBox();
			this.notRadio = new System.Windows.Forms.RadioButton();
			this.andRadio = new System.Windows.Forms.RadioButton();
			this.orRadio = new System.Windows.Forms.RadioButton();
			this.conditionPanel = new System.Windows.Forms.GroupBox();
			this.fieldsCombo = new System.Windows.Forms.ComboBox();
			this.funcCombo = new System.Windows.Forms.ComboBox();
			this.condValueText = new System.Windows.Forms.TextBox();
			this.dictButton = new System.Windows.Forms.Button();
			this.toolStrip.SuspendLayout();
			this.editPanel.SuspendLayout();
			this.fieldPanel.SuspendLayout();
			this.functionPanel.SuspendLayout();
			this.conditionPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip
			// 
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.newFieldButton, this.editFieldButton, this.addButton, this.deleteButton, this.copyButton, this.pasteButton, this.queryButton, this.exportButton, this.saveButton, this.closeButton });
			this.toolStrip.Name = "toolStrip";
			this.newFieldButton.Name = "newFieldButton";
			this.newFieldButton.Text = "Новое поле";
			this.editFieldButton.Name = "editFieldButton";
			this.editFieldButton.Text = "Изменить поле";
			this.addButton.Name = "addButton";
			this.addButton.Text = "Добавить условие";
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Text = "Удалить";
			this.copyButton.Name = "copyButton";
			this.copyButton.Text = "Копировать";
			this.pasteButton.Name = "pasteButton";
			this.pasteButton.Text = "Вставить";
			this.queryButton.Name = "queryButton";
			this.queryButton.Text = "Запрос";
			this.exportButton.Name = "exportButton";
			this.exportButton.Text = "Выгрузка";
			this.saveButton.Name = "saveButton";
			this.saveButton.Text = "Сохранить";
			this.closeButton.Name = "closeButton";
			this.closeButton.Text = "Закрыть";
			// 
			// formatTree
			// 
			this.formatTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.formatTree.Name = "formatTree";
			this.formatTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.formatTree_AfterSelect);
			// 
			// editPanel
			// 
			this.editPanel.Controls.Add(this.conditionPanel);
			this.editPanel.Controls.Add(this.functionPanel);
			this.editPanel.Controls.Add(this.fieldPanel);
			this.editPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.editPanel.Name = "editPanel";
			this.editPanel.Width = 300;
			// 
			// fieldPanel
			// 
			this.fieldPanel.Controls.Add(this.fieldNameText);
			this.fieldPanel.Location = new System.Drawing.Point(6, 6);
			this.fieldPanel.Name = "fieldPanel";
			this.fieldPanel.Size = new System.Drawing.Size(288, 50);
			this.fieldPanel.Text = "Название поля";
			this.fieldNameText.Location = new System.Drawing.Point(8, 20);
			this.fieldNameText.Name = "fieldNameText";
			this.fieldNameText.Size = new System.Drawing.Size(270, 20);
			this.fieldNameText.TextChanged += new System.EventHandler(this.fieldNameText_TextChanged);
			// 
			// functionPanel
			// 
			this.functionPanel.Controls.Add(this.notRadio);
			this.functionPanel.Controls.Add(this.andRadio);
			this.functionPanel.Controls.Add(this.orRadio);
			this.functionPanel.Location = new System.Drawing.Point(6, 62);
			this.functionPanel.Name = "functionPanel";
			this.functionPanel.Size = new System.Drawing.Size(288, 50);
			this.functionPanel.Text = "Операция";
			this.notRadio.Location = new System.Drawing.Point(8, 20);
			this.notRadio.Name = "notRadio";
			this.notRadio.Size = new System.Drawing.Size(60, 20);
			this.notRadio.Text = "НЕ";
			this.notRadio.CheckedChanged += new System.EventHandler(this.operationRadio_CheckedChanged);
			this.andRadio.Location = new System.Drawing.Point(80, 20);
			this.andRadio.Name = "andRadio";
			this.andRadio.Size = new System.Drawing.Size(60, 20);
			this.andRadio.Text = "И";
			this.andRadio.CheckedChanged += new System.EventHandler(this.operationRadio_CheckedChanged);
			this.orRadio.Location = new System.Drawing.Point(150, 20);
			this.orRadio.Name = "orRadio";
			this.orRadio.Size = new System.Drawing.Size(60, 20);
			this.orRadio.Text = "ИЛИ";
			this.orRadio.CheckedChanged += new System.EventHandler(this.operationRadio_CheckedChanged);
			// 
			// conditionPanel
			// 
			this.conditionPanel.Controls.Add(this.fieldsCombo);
			this.conditionPanel.Controls.Add(this.funcCombo);
			this.conditionPanel.Controls.Add(this.condValueText);
			this.conditionPanel.Controls.Add(this.dictButton);
			this.conditionPanel.Location = new System.Drawing.Point(6, 118);
			this.conditionPanel.Name = "conditionPanel";
			this.conditionPanel.Size = new System.Drawing.Size(288, 104);
			this.conditionPanel.Text = "Условие";
			this.fieldsCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fieldsCombo.Location = new System.Drawing.Point(8, 20);
			this.fieldsCombo.Name = "fieldsCombo";
			this.fieldsCombo.Size = new System.Drawing.Size(270, 21);
			this.fieldsCombo.SelectionChangeCommitted += new System.EventHandler(this.fieldsCombo_SelectionChangeCommitted);
			this.funcCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.funcCombo.Location = new System.Drawing.Point(8, 46);
			this.funcCombo.Name = "funcCombo";
			this.funcCombo.Size = new System.Drawing.Size(80, 21);
			this.funcCombo.SelectionChangeCommitted += new System.EventHandler(this.funcCombo_SelectionChangeCommitted);
			this.condValueText.Location = new System.Drawing.Point(8, 74);
			this.condValueText.Name = "condValueText";
			this.condValueText.Size = new System.Drawing.Size(236, 20);
			this.condValueText.TextChanged += new System.EventHandler(this.condValueText_TextChanged);
			this.dictButton.Location = new System.Drawing.Point(248, 73);
			this.dictButton.Name = "dictButton";
			this.dictButton.Size = new System.Drawing.Size(30, 22);
			this.dictButton.Text = "...";
			this.dictButton.Click += new System.EventHandler(this.dictButton_Click);
			// 
			// FormDocumentSettingsFmtPrim
			// 
			this.ClientSize = new System.Drawing.Size(760, 460);
			this.Controls.Add(this.formatTree);
			this.Controls.Add(this.editPanel);
			this.Controls.Add(this.toolStrip);
			this.Name = "FormDocumentSettingsFmtPrim";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Формат строки";
			this.Load += new System.EventHandler(this.FormDocumentSettingsFmtPrim_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDocumentSettingsFmtPrim_FormClosing);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.fieldPanel.ResumeLayout(false);
			this.fieldPanel.PerformLayout();
			this.functionPanel.ResumeLayout(false);
			this.conditionPanel.ResumeLayout(false);
			this.conditionPanel.PerformLayout();
			this.editPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton newFieldButton;
		private System.Windows.Forms.ToolStripButton editFieldButton;
		private System.Windows.Forms.ToolStripButton addButton;
		private System.Windows.Forms.ToolStripButton deleteButton;
		private System.Windows.Forms.ToolStripButton copyButton;
		private System.Windows.Forms.ToolStripButton pasteButton;
		private System.Windows.Forms.ToolStripButton queryButton;
		private System.Windows.Forms.ToolStripButton exportButton;
		private System.Windows.Forms.ToolStripButton saveButton;
		private System.Windows.Forms.ToolStripButton closeButton;
		private Infragistics.Win.UltraWinTree.UltraTree formatTree;
		private System.Windows.Forms.Panel editPanel;
		private System.Windows.Forms.GroupBox fieldPanel;
		private System.Windows.Forms.TextBox fieldNameText;
		private System.Windows.Forms.GroupBox functionPanel;
		private System.Windows.Forms.RadioButton notRadio;
		private System.Windows.Forms.RadioButton andRadio;
		private System.Windows.Forms.RadioButton orRadio;
		private System.Windows.Forms.GroupBox conditionPanel;
		private System.Windows.Forms.ComboBox fieldsCombo;
		private System.Windows.Forms.ComboBox funcCombo;
		private System.Windows.Forms.TextBox condValueText;
		private System.Windows.Forms.Button dictButton;
	}
}

namespace LanvoNo.SmartBudget.Forms
{
	partial class FormDocumentSettingsOper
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
			this.newOperButton = new System.Windows.Forms.ToolStripButton();
			this.newCondButton = new System.Windows.Forms.ToolStripButton();
			this.editFuncButton = new System.Windows.Forms.ToolStripButton();
			this.deleteButton = new System.Windows.Forms.ToolStripButton();
			this.cutButton = new System.Windows.Forms.ToolStripButton();
			this.copyButton = new System.Windows.Forms.ToolStripButton();
			this.pasteButton = new System.Windows.Forms.ToolStripButton();
			this.upButton = new System.Windows.Forms.ToolStripButton();
			this.downButton = new System.Windows.Forms.ToolStripButton();
			this.checkButton = new System.Windows.Forms.ToolStripButton();
			this.searchButton = new System.Windows.Forms.ToolStripButton();
			this.exportButton = new System.Windows.Forms.ToolStripButton();
			this.importButton = new System.Windows.Forms.ToolStripButton();
			this.rebuildButton = new System.Windows.Forms.ToolStripButton();
			this.saveButton = new System.Windows.Forms.ToolStripButton();
			this.closeButton = new System.Windows.Forms.ToolStripButton();
			this.operTree = new Infragistics.Win.UltraWinTree.UltraTree();
			this.conditionPanel = new System.Windows.Forms.GroupBox();
			this.fieldBox = new System.Windows.Forms.ComboBox();
			this.funcBox = new System.Windows.Forms.ComboBox();
			this.valueBox = new System.Windows.Forms.ComboBox();
			this.dictButton = new Infragistics.Win.Misc.UltraButton();
			this.saveDialog = new System.Windows.Forms.SaveFileDialog();
			this.openDialog = new System.Windows.Forms.OpenFileDialog();
			this.toolStrip.SuspendLayout();
			this.conditionPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip
			// 
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.newOperButton, this.newCondButton, this.editFuncButton, this.deleteButton, this.cutButton, this.copyButton, this.pasteButton, this.upButton, this.downButton, this.checkButton, this.searchButton, this.exportButton, this.importButton, this.rebuildButton, this.saveButton, this.closeButton });
			this.toolStrip.Name = "toolStrip";
			this.newOperButton.Name = "newOperButton";
			this.newOperButton.Text = "Новая операция";
			this.newCondButton.Name = "newCondButton";
			this.newCondButton.Text = "Добавить условие";
			this.editFuncButton.Name = "editFuncButton";
			this.editFuncButton.Text = "Изменить функцию";
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Text = "Удалить";
			this.cutButton.Name = "cutButton";
			this.cutButton.Text = "Вырезать";
			this.copyButton.Name = "copyButton";
			this.copyButton.Text = "Копировать";
			this.pasteButton.Name = "pasteButton";
			this.pasteButton.Text = "Вставить";
			this.upButton.Name = "upButton";
			this.upButton.Text = "Выше";
			this.downButton.Name = "downButton";
			this.downButton.Text = "Ниже";
			this.checkButton.Name = "checkButton";
			this.checkButton.Text = "Проверить";
			this.searchButton.Name = "searchButton";
			this.searchButton.Text = "Поиск";
			this.exportButton.Name = "exportButton";
			this.exportButton.Text = "Выгрузить";
			this.importButton.Name = "importButton";
			this.importButton.Text = "Загрузить";
			this.rebuildButton.Name = "rebuildButton";
			this.rebuildButton.Text = "Пересоздать";
			this.saveButton.Name = "saveButton";
			this.saveButton.Text = "Сохранить";
			this.closeButton.Name = "closeButton";
			this.closeButton.Text = "Закрыть";
			// 
			// operTree
			// 
			this.operTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.operTree.Name = "operTree";
			this.operTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.operTree_AfterSelect);
			// 
			// conditionPanel
			// 
			this.conditionPanel.Controls.Add(this.fieldBox);
			this.conditionPanel.Controls.Add(this.funcBox);
			this.conditionPanel.Controls.Add(this.valueBox);
			this.conditionPanel.Controls.Add(this.dictButton);
			this.conditionPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.conditionPanel.Height = 52;
			this.conditionPanel.Name = "conditionPanel";
			this.conditionPanel.Text = "Условие";
			this.fieldBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fieldBox.Location = new System.Drawing.Point(8, 20);
			this.fieldBox.Name = "fieldBox";
			this.fieldBox.Size = new System.Drawing.Size(250, 21);
			this.fieldBox.SelectionChangeCommitted += new System.EventHandler(this.fieldBox_SelectionChangeCommitted);
			this.funcBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.funcBox.Location = new System.Drawing.Point(264, 20);
			this.funcBox.Name = "funcBox";
			this.funcBox.Size = new System.Drawing.Size(100, 21);
			this.funcBox.SelectionChangeCommitted += new System.EventHandler(this.funcBox_SelectionChangeCommitted);
			this.valueBox.Location = new System.Drawing.Point(370, 20);
			this.valueBox.Name = "valueBox";
			this.valueBox.Size = new System.Drawing.Size(250, 21);
			this.valueBox.TextChanged += new System.EventHandler(this.valueBox_TextChanged);
			this.dictButton.Location = new System.Drawing.Point(626, 19);
			this.dictButton.Name = "dictButton";
			this.dictButton.Size = new System.Drawing.Size(30, 23);
			this.dictButton.Text = "...";
			this.dictButton.Click += new System.EventHandler(this.dictButton_Click);
			// 
			// saveDialog
			// 
			this.saveDialog.DefaultExt = "sql";
			this.saveDialog.Filter = "Скрипт (*.sql)|*.sql|Все файлы (*.*)|*.*";
			this.saveDialog.Title = "Выгрузка операций";
			// 
			// openDialog
			// 
			this.openDialog.Filter = "Скрипт (*.sql)|*.sql|Все файлы (*.*)|*.*";
			this.openDialog.Title = "Загрузка операций";
			// 
			// FormDocumentSettingsOper
			// 
			this.ClientSize = new System.Drawing.Size(900, 560);
			this.Controls.Add(this.operTree);
			this.Controls.Add(this.conditionPanel);
			this.Controls.Add(this.toolStrip);
			this.Name = "FormDocumentSettingsOper";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Операции";
			this.Load += new System.EventHandler(this.FormDocumentSettingsOper_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDocumentSettingsOper_FormClosing);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.conditionPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton newOperButton;
		private System.Windows.Forms.ToolStripButton newCondButton;
		private System.Windows.Forms.ToolStripButton editFuncButton;
		private System.Windows.Forms.ToolStripButton deleteButton;
		private System.Windows.Forms.ToolStripButton cutButton;
		private System.Windows.Forms.ToolStripButton copyButton;
		private System.Windows.Forms.ToolStripButton pasteButton;
		private System.Windows.Forms.ToolStripButton upButton;
		private System.Windows.Forms.ToolStripButton downButton;
		private System.Windows.Forms.ToolStripButton checkButton;
		private System.Windows.Forms.ToolStripButton searchButton;
		private System.Windows.Forms.ToolStripButton exportButton;
		private System.Windows.Forms.ToolStripButton importButton;
		private System.Windows.Forms.ToolStripButton rebuildButton;
		private System.Windows.Forms.ToolStripButton saveButton;
		private System.Windows.Forms.ToolStripButton closeButton;
		private Infragistics.Win.UltraWinTree.UltraTree operTree;
		private System.Windows.Forms.GroupBox conditionPanel;
		private System.Windows.Forms.ComboBox fieldBox;
		private System.Windows.Forms.ComboBox funcBox;
		private System.Windows.Forms.ComboBox valueBox;
		private Infragistics.Win.Misc.UltraButton dictButton;
		private System.Windows.Forms.SaveFileDialog saveDialog;
		private System.Windows.Forms.OpenFileDialog openDialog;
	}
}

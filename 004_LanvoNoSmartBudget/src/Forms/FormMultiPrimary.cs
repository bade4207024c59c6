/*
 * A modal dialog that collects a list of file paths and a comment. Paths picked in a multi-select
 * file dialog are added as rows of a one-column DataTable, which is bound to the grid on Load.
 * Selected grid rows can be removed, and the active row can be opened for viewing. Clicking the
 * attach button copies the grid rows and the comment text into FileNames and Comment. That
 * button's OK DialogResult then closes a dialog shown with ShowDialog, so callers read those
 * properties only after an OK result.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;
using LanvoNo.SmartBudget.KSCommon;
using Infragistics.Win.UltraWinEditors;
using LanvoNo.SmartBudget.Classes;

namespace LanvoNo.SmartBudget.Forms
{
	public class FormMultiPrimary : BoundsStorableForm
	{
		#region Свойства

		public string Comment 
		{ 
			get { return m_comment; } 
		}
		public string[] FileNames 
		{ 
			get { return m_fileNames; }
		}

		#endregion
		#region Приватные поля

		private string filesColumn = "files";
		private System.Data.DataTable gridData;
		private string m_comment = "";
		/// <summary>
		/// Stays null until the attach button is clicked; after that it holds one entry per grid
		/// row, possibly none.
		/// </summary>
		private string[] m_fileNames;
		#endregion
		#region Элементы управления

		private System.ComponentModel.IContainer components;
		private UltraButton bindButton;
		private UltraButton addButton;
		private UltraButton deleteButton;
		private UltraTextEditor commentText;
		private OpenFileDialog openFileDialog;
		private UltraGrid grid;
		private UltraLabel ultraLabel1;
		private UltraLabel ultraLabel2;
		private UltraButton viewButton;

		#endregion
		#region Конструкторы

		public FormMultiPrimary()
		{
			InitializeComponent();
			gridData = new System.Data.DataTable();
			gridData.Columns.Add(filesColumn);
		}

		#endregion
		#region Методы (приватные)

		private void FormMultiPrimary_Load(object sender, EventArgs e)
		{
			grid.DataSource = gridData;
			grid.DisplayLayout.Bands[0].Columns[filesColumn].Header.Caption = "Файл";
		}

		private void addButton_Click(object sender, EventArgs e)
		{
			//добавляем файлы документа
			if (openFileDialog.ShowDialog() != DialogResult.OK)
				return;
			if (openFileDialog.FileNames == null || openFileDialog.FileNames.Length == 0)
				return;

			foreach (string fileName in openFileDialog.FileNames)
			{
				// The row is built with one null slot per column before the path is set, so adding
				// more columns later needs no change here.
				System.Data.DataRow row = gridData.Rows.Add(new object[gridData.Columns.Count]);
				row[filesColumn] = fileName;
			}
		}

		private void deleteButton_Click(object sender, EventArgs e)
		{
			//удаляем выделенные файлы
			if (grid.Selected.Rows.Count == 0) return;
			
			foreach (UltraGridRow row in grid.Selected.Rows)
			{
				// False suppresses the grid's delete confirmation prompt.
				row.Delete(false);
			}
		}
		private void viewButton_Click(object sender, EventArgs e)
		{
			if (grid.ActiveRow == null)
				return;
			Utils.ShowDocument("Ошибка открытия файла.", grid.ActiveRow.Cells[filesColumn].Text);
		}
		private void bindButton_Click(object sender, EventArgs e)
		{ 
			//заполняем свойства для внешней передачи
			m_fileNames = new string[grid.Rows.Count];
			m_comment = commentText.Text;
			for (int i = 0; i < grid.Rows.Count; i++)
			{
				m_fileNames[i] = grid.Rows[i].Cells[filesColumn].Text;
			}

		}

		#endregion
		#region Код конструктора формы

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			Infragistics.Win.Appearance layoutAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance cardAreaAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance cellAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance headerAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance rowAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance rowSelectorAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance selectedRowAppearance = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMultiPrimary));
			this.bindButton = new UltraButton();
			this.addButton = new UltraButton();
			this.deleteButton = new UltraButton();
			this.commentText = new UltraTextEditor();
			this.openFileDialog = new OpenFileDialog();
			this.grid = new UltraGrid();
			this.ultraLabel1 = new UltraLabel();
			this.ultraLabel2 = new UltraLabel();
			this.viewButton = new UltraButton();
			((System.ComponentModel.ISupportInitialize)(this.commentText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.SuspendLayout();
			// 
			// bindButton
			// 
			this.bindButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.bindButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
			this.bindButton.DialogResult = DialogResult.OK;
			this.bindButton.Location = new System.Drawing.Point(415, 26);
			this.bindButton.Name = "bindButton";
			this.bindButton.Size = new System.Drawing.Size(90, 22);
			this.bindButton.TabIndex = 5;
			this.bindButton.Text = "&Прикрепить";
			this.bindButton.Click += new EventHandler(this.bindButton_Click);
			// 
			// addButton
			// 
			this.addButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.addButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
			this.addButton.Location = new System.Drawing.Point(415, 86);
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(90, 22);
			this.addButton.TabIndex = 6;
			this.addButton.Text = "&Добавить";
			this.addButton.Click += new EventHandler(this.addButton_Click);
			// 
			// deleteButton
			// 
			this.deleteButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.deleteButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
			this.deleteButton.Location = new System.Drawing.Point(415, 141);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new System.Drawing.Size(90, 22);
			this.deleteButton.TabIndex = 7;
			this.deleteButton.Text = "&Удалить";
			this.deleteButton.Click += new EventHandler(this.deleteButton_Click);
			// 
			// commentText
			// 
			this.commentText.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.commentText.Location = new System.Drawing.Point(12, 189);
			this.commentText.Multiline = true;
			this.commentText.Name = "commentText";
			this.commentText.Size = new System.Drawing.Size(397, 65);
			this.commentText.TabIndex = 8;
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "Все файлы (*.*)|*.*";
			this.openFileDialog.Multiselect = true;
			// 
			// grid
			// 
			this.grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			layoutAppearance.BackColor = System.Drawing.Color.White;
			this.grid.DisplayLayout.Appearance = layoutAppearance;
			this.grid.DisplayLayout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
			this.grid.DisplayLayout.GroupByBox.Hidden = true;
			this.grid.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
			this.grid.DisplayLayout.Override.AllowColMoving = AllowColMoving.NotAllowed;
			this.grid.DisplayLayout.Override.AllowColSizing = AllowColSizing.None;
			this.grid.DisplayLayout.Override.AllowColSwapping = AllowColSwapping.NotAllowed;
			this.grid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
			this.grid.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
			this.grid.DisplayLayout.Override.AllowGroupMoving = AllowGroupMoving.NotAllowed;
			this.grid.DisplayLayout.Override.AllowGroupSwapping = AllowGroupSwapping.NotAllowed;
			this.grid.DisplayLayout.Override.AllowMultiCellOperations = AllowMultiCellOperation.None;
			this.grid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
			this.grid.DisplayLayout.Override.AllowRowSummaries = AllowRowSummaries.False;
			this.grid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
			cardAreaAppearance.BackColor = System.Drawing.Color.Transparent;
			this.grid.DisplayLayout.Override.CardAreaAppearance = cardAreaAppearance;
			cellAppearance.TextHAlignAsString = "Left";
			cellAppearance.TextVAlignAsString = "Middle";
			this.grid.DisplayLayout.Override.CellAppearance = cellAppearance;
			this.grid.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
			headerAppearance.BackColor = System.Drawing.Color.FromArgb(168, 167, 191);
			headerAppearance.BackColor2 = System.Drawing.Color.FromArgb(112, 111, 145);
			headerAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			headerAppearance.FontData.BoldAsString = "True";
			headerAppearance.FontData.Name = "Arial";
			headerAppearance.FontData.SizeInPoints = 10F;
			headerAppearance.ForeColor = System.Drawing.Color.White;
			headerAppearance.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
			this.grid.DisplayLayout.Override.HeaderAppearance = headerAppearance;
			rowAppearance.BackColor = System.Drawing.Color.WhiteSmoke;
			this.grid.DisplayLayout.Override.RowAppearance = rowAppearance;
			rowSelectorAppearance.BackColor = System.Drawing.Color.FromArgb(168, 167, 191);
			rowSelectorAppearance.BackColor2 = System.Drawing.Color.FromArgb(112, 111, 145);
			rowSelectorAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			this.grid.DisplayLayout.Override.RowSelectorAppearance = rowSelectorAppearance;
			selectedRowAppearance.BackColor = System.Drawing.Color.FromArgb(251, 230, 148);
			selectedRowAppearance.BackColor2 = System.Drawing.Color.FromArgb(238, 149, 21);
			selectedRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			selectedRowAppearance.ForeColor = System.Drawing.Color.Black;
			this.grid.DisplayLayout.Override.SelectedRowAppearance = selectedRowAppearance;
			this.grid.DisplayLayout.Override.SelectTypeCol = SelectType.ExtendedAutoDrag;
			this.grid.DisplayLayout.Override.SelectTypeRow = SelectType.Single;
			this.grid.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;
			this.grid.DisplayLayout.ViewStyle = ViewStyle.SingleBand;
			this.grid.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
			this.grid.Location = new System.Drawing.Point(12, 26);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(397, 137);
			this.grid.TabIndex = 9;
			this.grid.UpdateMode = UpdateMode.OnCellChangeOrLostFocus;
			// 
			// ultraLabel1
			// 
			this.ultraLabel1.Location = new System.Drawing.Point(12, 6);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(141, 14);
			this.ultraLabel1.TabIndex = 10;
			this.ultraLabel1.Text = "Прикрепляемые файлы";
			// 
			// ultraLabel2
			// 
			this.ultraLabel2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.ultraLabel2.Location = new System.Drawing.Point(12, 169);
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.Size = new System.Drawing.Size(141, 14);
			this.ultraLabel2.TabIndex = 11;
			this.ultraLabel2.Text = "Комментарий";
			// 
			// viewButton
			// 
			this.viewButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.viewButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
			this.viewButton.Location = new System.Drawing.Point(415, 114);
			this.viewButton.Name = "viewButton";
			this.viewButton.Size = new System.Drawing.Size(90, 22);
			this.viewButton.TabIndex = 12;
			this.viewButton.Text = "П&росмотр";
			this.viewButton.Click += new EventHandler(this.viewButton_Click);
			// 
			// FormMultiPrimary
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(517, 266);
			this.Controls.Add(this.viewButton);
			this.Controls.Add(this.ultraLabel2);
			this.Controls.Add(this.ultraLabel1);
			this.Controls.Add(this.grid);
			this.Controls.Add(this.commentText);
			this.Controls.Add(this.deleteButton);
			this.Controls.Add(this.addButton);
			this.Controls.Add(this.bindButton);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(525, 300);
			this.Name = "FormMultiPrimary";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Добавление группы первичных документов";
			this.Load += new EventHandler(this.FormMultiPrimary_Load);
			((System.ComponentModel.ISupportInitialize)(this.commentText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

	}
}

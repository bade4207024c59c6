/*
 * Edits the document's "basis" table in a grid that shows only the number, date and cbasis
 * columns. The constructor checks that the document has the table and keeps a reference to it.
 * Load binds the grid, marks the current rows as the baseline and restores a saved grid layout.
 * Toolbar buttons add or delete rows. The execute button commits edits with AcceptChanges, and
 * cancel rolls them back with RejectChanges. On closing, the layout is saved, and if there are
 * edits the user chooses Yes, No or Cancel, which leads to the same save or rollback paths.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using LanvoNo.SmartBudget.Forms;

namespace LanvoNo.SmartBudget.Forms
{
    public class FormBasis : BoundsStorableForm
    {

        /// <summary>
        /// This is the table held in the document's DataSet, so grid edits change the document
        /// directly. AcceptChanges and RejectChanges act as commit and rollback.
        /// </summary>
        private System.Data.DataTable m_basisTable;
        private DateManager m_userDate;
        /// <summary>
        /// Set by adding or deleting a row, cleared by saving or cancelling. FormClosing checks it
        /// together with GetChanges.
        /// </summary>
        private bool m_dataChanged;

        /// <summary>
        /// Static, so every instance of the form reads and writes the same layout file.
        /// </summary>
        private static string GridSettingsStorePath
        {
            get
            {
                return LanvoNo.SmartBudget.KSCommon.Mapper.FilePath("state_basis_grid.xml");
            }
        }


        public FormBasis(Document doc)
        {
            ClientLogger.Debug("Создание экземпляра формы оснований");

            if (doc == null)
            {
                throw new ArgumentNullException("doc", "Передан не инициализированный документ");
            }

            // IndexOf returns -1 when no table has that name, so a document without "basis" is
            // rejected before any controls are built.
            if (doc.Data.Values.Tables.IndexOf("basis") < 0)
            {
                throw new ArgumentException("doc", "Неверная структура документа");
            }

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            LoadBounds();

            m_userDate = DateManager.GetDateManager();

            m_basisTable = doc.Data.Values.Tables["basis"];
        }

        #region Имплементация методов и свойств документа


        private void FormBasis_Load(object sender, EventArgs e)
        {
            ClientLogger.Debug("Открытие формы оснований");

            basisGrid.DataSource = m_basisTable;

            if (m_basisTable == null)
            {
                ClientLogger.Error("В документе отсутствует таблица basis");
                DocumentSettingsCommon.AlertAndClose(this, "Ошибка открытия формы оснований");
                return;
            }

            // Makes the rows as loaded the baseline, so GetChanges on close reports only edits
            // made in this form and RejectChanges goes back no further than this point.
            m_basisTable.AcceptChanges();

            foreach (UltraGridColumn col in basisGrid.DisplayLayout.Bands[0].Columns)
            {
                // Only these three columns are shown. The others stay bound but hidden.
                col.Hidden = !(col.Key == "number" || col.Key == "date" || col.Key == "cbasis");
            }

            basisGrid.DisplayLayout.Bands[0].Columns["number"].Header.Caption = "Номер";
            basisGrid.DisplayLayout.Bands[0].Columns["date"].Header.Caption = "Дата";
            basisGrid.DisplayLayout.Bands[0].Columns["cbasis"].Header.Caption = "Основание";


            // On the first open there is no file, so the captions and visibility set above stay as
            // they are.
            if (!File.Exists(GridSettingsStorePath))
            {
                return;
            }

            try
            {
                basisGrid.DisplayLayout.LoadFromXml(GridSettingsStorePath);
            }
            catch (Exception ex)
            {
                // A layout that cannot be read is only logged, and the form opens anyway.
                ClientLogger.Error("Ошибка загрузки состояния списка оснований. ", ex);
            }
        }

        private void AddNewLine()
        {
            // One null per grid column. The new row appears in the grid because the grid is bound
            // to the table.
            object[] objarr = new object[basisGrid.DisplayLayout.Bands[0].Columns.Count];
            m_basisTable.Rows.Add(objarr);
            m_dataChanged = true;
        }

        private void RemLine()
        {
            // Returns when there is no active row or its index is negative.
            if (basisGrid.ActiveRow == null || basisGrid.ActiveRow.Index < 0)
            {
                return;
            }
            // The table row is taken from the grid row's bound item, so the grid sort order does
            // not matter. Delete only marks the row, so RejectChanges can restore it.
            ((System.Data.DataRowView)basisGrid.ActiveRow.ListObject).Row.Delete();
            // Pushes the pending grid state to the bound table after the delete.
            basisGrid.UpdateData();
            m_dataChanged = true;
        }

        private void utm_ToolClick(object sender, ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "ADD_LINE":
                    AddNewLine();
                    break;

                case "DEL_LINE":
                    RemLine();
                    break;

                case "EXIT":
                    this.Close();
                    break;
            }
        }

        #endregion

        #region События формы


        private void FormBasis_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Runs before the change check, so the layout is saved even when the user then
                // cancels the close.
                basisGrid.DisplayLayout.SaveAsXml(GridSettingsStorePath);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка сохранения состояния списка оснований. ", ex);
            }

            // The flag covers added and deleted rows. GetChanges returns null when no cell was
            // edited since the last AcceptChanges.
            if (!m_dataChanged && m_basisTable.GetChanges() == null)
            {
                ClientLogger.Debug("Закрытие формы оснований");
                return;
            }

            DialogResult ret = MessageBox.Show("Сохранить измененые данные?", "Внимание", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
            // Cancel sets e.Cancel, which keeps the form open with its edits.
            e.Cancel = (ret == DialogResult.Cancel);
            if (e.Cancel)
            {
                return;
            }

            if (ret == DialogResult.Yes)
            {
                // Reuses the execute path, which commits the edits, clears the flag and calls
                // Close.
                execButton_Click(null, null);
            }
            else
            {
                CancelSave();
            }

            SaveBounds();
        }

        private void basisGrid_CellDataError(object sender, CellDataErrorEventArgs e)
        {
            // Stops the grid's own error dialog, for example when typed text cannot be parsed into
            // the date column, and shows this message instead.
            e.RaiseErrorEvent = false;
            MessageBox.Show("Ошибка формата даты", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

        private bool SaveValues()
        {
            try
            {
                basisGrid.UpdateData();
                // After this, GetChanges returns null and RejectChanges can no longer undo the
                // saved edits.
                m_basisTable.AcceptChanges();
                return true;
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка сохранения значений оснований", e);
            }

            return false;
        }

        private void CancelSave()
        {
            m_dataChanged = false;
            // Undoes every edit since the last AcceptChanges. Added rows are removed, rows marked
            // by Delete come back, and changed cells get their old values.
            m_basisTable.RejectChanges();
        }

        private void basisGrid_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            // The key is lowercased, so the check ignores case.
            if (e.Cell.Column.Key.ToLower() != "date")
            {
                return;
            }

            // Values that are not a DateTime, such as a cleared cell, skip the period check.
            if (!(e.NewValue is DateTime))
            {
                return;
            }

            DateTime enteredDate = (DateTime)e.NewValue;
            // The period is read again on each edit. The bounds are inclusive, so a date equal to
            // Begin or End is accepted without a prompt.
            m_userDate.GetData();
            if ((enteredDate < m_userDate.Begin) || (enteredDate > m_userDate.End))
            {
                // Answering No cancels the update, and the cell keeps its old value.
                e.Cancel = (MessageBox.Show("Введенная дата не совпадает с расчетным годом. Применить?",
                    "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes);
            }
        }

        private void execButton_Click(object sender, EventArgs e)
        {
            try
            {
                // A format error here gets its own message and leaves the form open, apart from a
                // failed save.
                basisGrid.UpdateData();
            }
            catch
            {
                MessageBox.Show("Ошибка формата данных", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            if (!SaveValues())
            {
                MessageBox.Show("Ошибка сохранения данных", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            // Clearing the flag after the save lets FormClosing, raised by Close, find no changes
            // and close without asking.
            m_dataChanged = false;
            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // After RejectChanges the flag is false and GetChanges is null, so closing does not
            // ask again.
            CancelSave();
            this.Close();
        }

        private void basisGrid_DoubleClickCell(object sender, DoubleClickCellEventArgs e)
        {
            if (basisGrid.Rows.Count == 0)
            {
                return;
            } // if (basisGrid.Rows.Count == 0)

            if (basisGrid.ActiveCell == null)
            {
                return;
            } // if (basisGrid.ActiveCell == null)

            if (basisGrid.ActiveCell.Column.Key != "cbasis")
            {
                return;
            } // if (basisGrid.ActiveCell.Column.Key != "cbasis")

            // The basis dictionary is asked only for its CBASIS field. If it cannot be loaded, the
            // error is logged and the cell stays unchanged.
            Dictionary dict = new Dictionary("DICTIONARY_BASIS");
            dict.FieldList = new string[] { "CBASIS" };
            if (!dict.GetDictionaryWithProgress())
            {
                ClientLogger.Error(String.Format("Не удалось получить справочник {0}", dict.DictionaryCode));
                return;
            }
            dict.Show();

            if (dict.Values != null)
            {
                // Only when Values is not null is its first element written into the cbasis cell.
                basisGrid.ActiveCell.Value = dict.Values[0];
            }
        }
        #endregion

        #region " Windows Form Designer generated code "

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Its ToolClick event goes to utm_ToolClick, which dispatches on the tool keys ADD_LINE,
        /// DEL_LINE and EXIT.
        /// </summary>
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager utm;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormBasis_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormBasis_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormBasis_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormBasis_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinGrid.UltraGrid basisGrid;
        private System.Windows.Forms.ImageList imageList;
        private Infragistics.Win.Misc.UltraButton execButton;
        private Infragistics.Win.Misc.UltraButton cancelButton;

        /// <summary>
        /// Sets AllowDelete to False on the grid, so rows can be deleted only through the toolbar,
        /// which goes through RemLine. The cancel button is the form's CancelButton, so Escape also
        /// triggers the cancel path.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar UltraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("MainToolbar");
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ADD_LINE");
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DEL_LINE");
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("EXIT");
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ADD_LINE");
            Infragistics.Win.Appearance Appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DEL_LINE");
            Infragistics.Win.Appearance Appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("EXIT");
            Infragistics.Win.Appearance Appearance3 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBasis));
            this.utm = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this._FormBasis_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormBasis_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormBasis_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormBasis_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.basisGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.execButton = new Infragistics.Win.Misc.UltraButton();
            this.cancelButton = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.utm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.basisGrid)).BeginInit();
            this.SuspendLayout();
            this.utm.DesignerFlags = 1;
            this.utm.DockWithinContainer = this;
            this.utm.ImageListSmall = this.imageList;
            this.utm.LockToolbars = true;
            this.utm.ShowFullMenusDelay = 500;
            UltraToolbar1.DockedColumn = 0;
            UltraToolbar1.DockedRow = 0;
            UltraToolbar1.Text = "MainToolbar";
            ButtonTool3.InstanceProps.IsFirstInGroup = true;
            UltraToolbar1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            ButtonTool1,
            ButtonTool2,
            ButtonTool3});
            this.utm.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            UltraToolbar1});
            this.utm.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.utm.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            Appearance1.Image = "add_element.ico";
            ButtonTool4.SharedProps.AppearancesSmall.Appearance = Appearance1;
            ButtonTool4.SharedProps.Caption = "Добавить";
            Appearance2.Image = "delete_element.ico";
            ButtonTool5.SharedProps.AppearancesSmall.Appearance = Appearance2;
            ButtonTool5.SharedProps.Caption = "Удалить";
            Appearance3.Image = "exit.ico";
            ButtonTool6.SharedProps.AppearancesSmall.Appearance = Appearance3;
            ButtonTool6.SharedProps.Caption = "Выход";
            this.utm.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            ButtonTool4,
            ButtonTool5,
            ButtonTool6});
            this.utm.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.utm_ToolClick);
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "add_element.ico");
            this.imageList.Images.SetKeyName(1, "add_element_d.ico");
            this.imageList.Images.SetKeyName(2, "delete_element.ico");
            this.imageList.Images.SetKeyName(3, "delete_element_d.ico");
            this.imageList.Images.SetKeyName(4, "exit.ico");
            this.imageList.Images.SetKeyName(5, "Exit_d.ico");
            this._FormBasis_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormBasis_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._FormBasis_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FormBasis_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormBasis_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._FormBasis_Toolbars_Dock_Area_Left.Name = "_FormBasis_Toolbars_Dock_Area_Left";
            this._FormBasis_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 260);
            this._FormBasis_Toolbars_Dock_Area_Left.ToolbarsManager = this.utm;
            this._FormBasis_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormBasis_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._FormBasis_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FormBasis_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormBasis_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(510, 23);
            this._FormBasis_Toolbars_Dock_Area_Right.Name = "_FormBasis_Toolbars_Dock_Area_Right";
            this._FormBasis_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 260);
            this._FormBasis_Toolbars_Dock_Area_Right.ToolbarsManager = this.utm;
            this._FormBasis_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormBasis_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._FormBasis_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._FormBasis_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormBasis_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._FormBasis_Toolbars_Dock_Area_Top.Name = "_FormBasis_Toolbars_Dock_Area_Top";
            this._FormBasis_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(510, 23);
            this._FormBasis_Toolbars_Dock_Area_Top.ToolbarsManager = this.utm;
            this._FormBasis_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormBasis_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._FormBasis_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FormBasis_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormBasis_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 283);
            this._FormBasis_Toolbars_Dock_Area_Bottom.Name = "_FormBasis_Toolbars_Dock_Area_Bottom";
            this._FormBasis_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(510, 0);
            this._FormBasis_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utm;
            this.basisGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.basisGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            this.basisGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.FixedAddRowOnTop;
            this.basisGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.basisGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            this.basisGrid.Location = new System.Drawing.Point(5, 29);
            this.basisGrid.Name = "basisGrid";
            this.basisGrid.Size = new System.Drawing.Size(499, 217);
            this.basisGrid.TabIndex = 4;
            this.basisGrid.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.basisGrid_BeforeCellUpdate);
            this.basisGrid.DoubleClickCell += new Infragistics.Win.UltraWinGrid.DoubleClickCellEventHandler(this.basisGrid_DoubleClickCell);
            this.basisGrid.CellDataError += new Infragistics.Win.UltraWinGrid.CellDataErrorEventHandler(this.basisGrid_CellDataError);
            this.execButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.execButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
            this.execButton.Location = new System.Drawing.Point(346, 252);
            this.execButton.Name = "execButton";
            this.execButton.Size = new System.Drawing.Size(77, 23);
            this.execButton.TabIndex = 26;
            this.execButton.Tag = "";
            this.execButton.Text = "&Выполнить";
            this.execButton.Click += new System.EventHandler(this.execButton_Click);
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(429, 252);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(77, 23);
            this.cancelButton.TabIndex = 31;
            this.cancelButton.Tag = "";
            this.cancelButton.Text = "&Отмена";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(510, 283);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.execButton);
            this.Controls.Add(this.basisGrid);
            this.Controls.Add(this._FormBasis_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormBasis_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormBasis_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FormBasis_Toolbars_Dock_Area_Bottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(450, 200);
            this.Name = "FormBasis";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Основания";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormBasis_FormClosing);
            this.Load += new System.EventHandler(this.FormBasis_Load);
            ((System.ComponentModel.ISupportInitialize)(this.utm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.basisGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

/*
 * Shows a two-column grid of extra document fields, lets the user edit them, writes the edits back
 * into the document's data tables and caches them in an XML file. The Load event starts an async
 * fetch of an additional-entries schema, and the completion handler builds the grid: columns come
 * from the schema's column rows, and each row comes from a schema row field that exists in some
 * non-empty table of the document. Each grid row carries its table and field in its Tag, so saving
 * can write back to the right place. Save also writes the whole grid to the cache file, and Fill
 * reads that file back and copies values into rows whose titles match.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Data.SqlTypes;
using System.Windows.Forms;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;
using LanvoNo.SmartBudget.Interfaces;

namespace LanvoNo.SmartBudget.Forms
{
    public partial class FormAdditionalEntries : BoundsStorableForm
    {
        /// <summary>
        /// One cache file per schema code, so documents sharing a code share their cached values;
        /// for example, directory "D:\a" and code "X1" give "D:\a\X1_additional_data.xml".
        /// </summary>
        string m_cachedDataPath = "";

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="document">Текущий документ</param>
        public FormAdditionalEntries(IDocument document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document", "Не инициализирован документ.");
            }
            // Checked here because the grid-building and save code index
            // document.Data.Values.Tables directly.
            if (document.Data == null)
            {
                throw new ArgumentNullException("document.Data", "Не инициализированы данные документа.");
            }

            m_document = document;
            m_cachedDataPath = String.Format("{0}\\{1}_additional_data.xml", Mapper.DirPath("ADDITIONAL_DATA"), m_document.Schema.ObjectProperties.Code);

            // Must run before the StatusBarManager is created, because statusBar is only assigned
            // inside InitializeComponent.
            InitializeComponent();
            m_statusmanager = new StatusBarManager(statusBar, null);
         
            LoadBounds();
        }

        private void FormAdditionalEntries_Load(object sender, EventArgs e)
        {
            ObjectManager manager = ObjectManager.PrepareManager(new AddtitionalEntriesShema());
            // With no manager, the handler is called with nulls, which takes its error path: it
            // shows a message and closes the form.
            if (manager == null)
            {
                additionalEntriesSchema_Completed(null, null);
                return;
            }

            m_statusmanager.ShowProgress = true;
            // Subscribed before GetManagedAsync is called, so a result that arrives quickly still
            // reaches the handler.
            manager.ObjectRecieved += new ObjectLoadedHandler(additionalEntriesSchema_Completed);
            manager.GetManagedAsync();

            // The progress shown here is hidden again at the start of the completion handler, on
            // success and on failure.
            m_statusmanager.StartProgress(Properties.Resources.ProgressAdditionalEntries, false);
        }

        private void additionalEntriesSchema_Completed(IManagableObject managable, object result)
        {
            m_statusmanager.ShowProgress = false;

            AddtitionalEntriesShema sc = managable as AddtitionalEntriesShema;

            if (result == null || managable == null)
            {
                MessageBox.Show("Не удалось получить схему дополнительных реквизитов.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ClientLogger.Error("Не инициализирована схема доп реквизитов.");
                Close();
                return;
            }

            Infragistics.Win.UltraWinDataSource.UltraDataSource ultraDataSource1 = new Infragistics.Win.UltraWinDataSource.UltraDataSource();
            Infragistics.Win.UltraWinDataSource.UltraDataColumn col = null;

            // создаем колонки, из структуры полей
            foreach (DataRow _r in sc.ColumnsFields.Rows)
            {
                // Later code reads index 0 as the row title and index 1 as the value, so the
                // schema must list the title column first and the value column second. Columns
                // whose field_data is "prop" are read-only.
                col = ultraDataSource1.Band.Columns.Add(_r["title"].ToString());
                if (Misc.IsStringsEqual(_r["field_data"].ToString(), "prop"))
                {
                    col.ReadOnly = Infragistics.Win.DefaultableBoolean.True;
                }
            }
            // добавляем колонку для указания типа ячейки - если тип дата, то нужно подставить календарь
            ultraDataSource1.Band.Columns.Add("CELL_DATA_TYPE");

            // создаем строки
            DataCoordinates dataCoordinates = null;
            Infragistics.Win.UltraWinDataSource.UltraDataRow newRow;

            object cellData;
            DateTime parsedDate;

            foreach (DataRow _r in sc.RowsFields.Rows)
            {
                // A row field that is not a column of any non-empty table gets no grid row and is
                // skipped without notice.
                dataCoordinates = GetDataCoordinates(_r["field_data"].ToString());
                if (dataCoordinates != null)
                {
                    newRow = ultraDataSource1.Rows.Add();

                    newRow[0] = _r["title"].ToString();

                    // Values always come from row 0 of the table; any other rows are ignored.
                    cellData = m_document.Data.Values.Tables[dataCoordinates.Alias].Rows[0][dataCoordinates.FieldData];

                    newRow["CELL_DATA_TYPE"] = "";
                    // The type is matched by name. A DateTime value is shown as a
                    // culture-dependent short date, so a stored date and time such as 5 March 2021
                    // 14:30 shows only the date part. Unparsable text is kept unchanged, and the
                    // row is still marked "DATE".
                    if (m_document.Data.Values.Tables[dataCoordinates.Alias].Columns[dataCoordinates.FieldData].DataType.Name == "DateTime")
                    {
                        if (DateTime.TryParse(cellData.ToString(), out parsedDate))
                        {
                            cellData = parsedDate.ToShortDateString();
                        }

                        newRow["CELL_DATA_TYPE"] = "DATE";
                    }
                    newRow[1] = cellData;

                    // Keeping the coordinates on the row lets the save code write back without
                    // searching the tables again.
                    newRow.Tag = dataCoordinates;
                }
            }

            ultraGrid.DataSource = ultraDataSource1;
            ultraGrid.DisplayLayout.Bands[0].Columns["CELL_DATA_TYPE"].Hidden = true;
            // добавляем подстановку дата-времени для колонки с данными (пользовательский тип ячейки - дата)
            // выбор календаря виден только при входе в режим редактирования, т.к. на поле не может быть одновременно данных и выпадающего списка
            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow _r in ultraGrid.Rows)
            {
                // The style is set per cell after binding because only rows marked "DATE" get the
                // calendar editor; the hidden column is the only place that marking is kept.
                if (_r.Cells["CELL_DATA_TYPE"].Value.ToString() == "DATE")
                {
                    _r.Cells[1].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DateTime;
                }
            }
        }

        /// <summary>
        /// Найти в данных документа таблицу, содержащую указанное поле
        /// </summary>
        private DataCoordinates GetDataCoordinates(string columnName)
        {
            // Tables are searched in collection order, and the first one that has the column and
            // at least one row wins. The second DataCoordinates argument is always empty here.
            foreach (DataTable _t in m_document.Data.Values.Tables)
            {
                if (_t.Columns.Contains(columnName) && _t.Rows.Count > 0)
                {
                    return new DataCoordinates(columnName, String.Empty, _t.TableName);
                }
            }

            return null;
        }

        private void FormAdditionalEntries_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveBounds();
        }

        private void SaveAdditionalEntries()
        {
            // Commits an edit still open in the active cell, so the value just typed is included
            // in the rows read below.
            ultraGrid.UpdateData();

            DataCoordinates _dc;
            object _val;
            DateTime _dateval;
            foreach (Infragistics.Win.UltraWinDataSource.UltraDataRow r in (ultraGrid.DataSource as Infragistics.Win.UltraWinDataSource.UltraDataSource).Rows)
            {
                _dc = r.Tag as DataCoordinates;

                _val = r[1];

                // An empty date is skipped, so the document keeps its existing value for that
                // field instead of being cleared.
                if (m_document.Data.Values.Tables[_dc.Alias].Columns[_dc.FieldData].DataType.Name == "DateTime")
                {
                    // если дату не ввели - не парсим
                    if (Misc.IsStringEmpty(_val.ToString()))
                    {
                        continue;    
                    }

                    if (DateTime.TryParse(_val.ToString(), out _dateval))
                    {
                        _val = _dateval;
                    }
                    else
                    {
                        // On an invalid date the save stops. Rows handled earlier in this loop
                        // stay written into the document data, the XML file is not written and the
                        // form stays open.
                        MessageBox.Show("Некорректное значение введенной даты. Дата должна быть в формате: дд.мм.гггг",
                            "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }

                m_document.Data.Values.Tables[_dc.Alias].Rows[0][_dc.FieldData] = _val;
            }

            // сохраняем в файл значения, которые пользователь вручную ввел в форму
            try
            {
                (ultraGrid.DataSource as Infragistics.Win.UltraWinDataSource.UltraDataSource).SaveAsXml(m_cachedDataPath);
            }
            catch (Exception e)
            {
                // Only logged. The form still closes, and the document values updated above stay
                // in place.
                ClientLogger.Error("Ошибка сохранения дополнительных реквизитов", e);
            }

            this.Close();
        }

        private void ubClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region toolbar manager

        private void ultraToolbarsManager1_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // The keys are the tool keys set in InitializeComponent; the toolbar's Save and Exit
            // do the same as the two buttons.
            switch (e.Tool.Key)
            {
                case "ButtonToolSave":
                    SaveAdditionalEntries();
                    break;
                case "ButtonToolExit":
                    Close();
                    break;
                case "fillButton":
                    FillEntries();
                    break;
                default:
                    break;
            }
        }

        private void FillEntries()
        {
            // читаем данные из кэшированного файла
            if (!File.Exists(m_cachedDataPath))
            {
                MessageBox.Show("Нет данных для автозаполнения", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                Infragistics.Win.UltraWinDataSource.UltraDataSource dataSource = new Infragistics.Win.UltraWinDataSource.UltraDataSource();
                dataSource.LoadFromXml(m_cachedDataPath);
                
                Infragistics.Win.UltraWinDataSource.UltraDataRow row;
                String rowTitle;
                foreach (Infragistics.Win.UltraWinDataSource.UltraDataRow dataRow in dataSource.Rows)
                {
                    row = dataRow;
                    rowTitle = row[0].ToString();
                    foreach (Infragistics.Win.UltraWinGrid.UltraGridRow gridRow in ultraGrid.Rows)
                    {
                        // Titles are compared without case, using the current culture. The first
                        // matching grid row takes the value, and cached rows with no matching
                        // title are ignored.
                        if (String.Equals(gridRow.Cells[0].Text, rowTitle, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // The value is assigned as text and reaches the document only on the
                            // next Save, where date cells are parsed again.
                            gridRow.Cells[1].Value = row[1].ToString();
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка загрузки данных", e);
                MessageBox.Show("Ошибка загрузки данных", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        private void ubSave_Click(object sender, EventArgs e)
        {
            SaveAdditionalEntries();
        }
    }
}

/*
 * Runs a two-step electronic import of one file. On load a background worker parses the file,
 * builds an SQL script from the document schema's create script and the parser's create and insert
 * scripts, and asks the server service which documents the file holds; the completion handler
 * binds that list to the grid and adds a checkbox column. On OK the links of checked rows are
 * appended to the same script as inserts into a temporary table, and a second worker sends the
 * whole script to the service to save. The returned HTML protocol is shown in the browser tab, and
 * the toolbar can save, print or open it. The fields m_script and m_hasSaved carry state between
 * these steps and into FormClosing.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.ComponentModel;

using LanvoNo.SmartBudget.KSCommon;
using KSCommon.Services;
using LanvoNo.SmartBudget.WelraLor;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Interfaces;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace LanvoNo.SmartBudget.Forms
{
    public partial class FormEDE : BaseMDIChildForm
    {
        /// <summary>
        /// Filled with the HTML protocol only when the save step completes; SaveProtocol writes
        /// exactly this text.
        /// </summary>
        private string m_protocol = "";
        /// <summary>
        /// Besides feeding the parser, its bare file name gives the protocol's default file name in
        /// SaveProtocol.
        /// </summary>
        private readonly string m_fileName;
        private string m_script;              // скрипт на выполнение на сервере (загрузка данных из xml-документа в таблицы на сервере)
        private DocumentSchema m_documentSchema;
        /// <summary>
        /// Each background step sets ShowProgress true and starts progress before it runs, and sets
        /// ShowProgress false when its completion handler runs.
        /// </summary>
        private StatusBarManager m_statusmanager;
        private FormDocumentList m_docListForm; // форма, на основании которой открыли форму загрузки

        /// <summary>
        /// Set only from the save step's Success; FormClosing reads it to decide whether the parent
        /// document list is reloaded.
        /// </summary>
        private bool m_hasSaved = false;      // были ли изменения в бюджете => необходимо обновить гриды с информацией

        #region Конструктор

        /// <summary>
        /// Конструктор - создание экземпляра класса
        /// </summary>
        /// <param name="fileName">Путь к файлу</param>
        public FormEDE(string fileName, DocumentSchema documentSchema, FormDocumentList form) :
            this(fileName, documentSchema, form, false)
        {
        }

        /// <summary>
        /// isDialogForm goes to the base form; the three-argument constructor passes false.
        /// </summary>
        public FormEDE(string fileName, DocumentSchema documentSchema, FormDocumentList form, bool isDialogForm) :
            base(isDialogForm)
        {
            InitializeComponent();

            m_docListForm = form;

            // An empty or null fileName or a null schema throws ArgumentNullException before
            // either value is stored.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName", "Не задано имя файля для электронного приема");
            }

            if (documentSchema == null)
            {
                throw new ArgumentNullException("documentSchema", "Не инициализирована схема документа");
            }

            ClientLogger.Debug(string.Format("Прием файла: {0}, код документа: {1}", fileName, documentSchema.ObjectProperties.Code));
            m_fileName = fileName;
            m_documentSchema = documentSchema;

            // Built over the designer's statusBar, so InitializeComponent must already have run.
            m_statusmanager = new StatusBarManager(statusBar, null);
            // Pairs with SaveBounds at the end of FormEDE_FormClosing.
            LoadBounds();
        }

        #endregion

        #region Обработка событий формы для -обработки данных СГС

        #region События формы
        /// <summary>
        /// Событие - Основной обработчик события: Загрузка  формы
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormEDE_Load(object sender, EventArgs e)
        {
            // скроем тулбар
            toolbarsManager.Visible = false;
            // OK stays disabled until the list completion handler has filled the grid, so nothing
            // can be submitted before the document list exists.
            ubOK.Enabled = false;
            Text = string.Format("Электронный прием: {0}", m_documentSchema.ObjectProperties.Name);
            m_statusmanager.ShowProgress = true;
            Utils.StartToWork(bwEDEGetDocumentList_DoWork, bwEDEGetDocumentList_RunWorkerCompleted, null);
            m_statusmanager.StartProgress(LanvoNo.SmartBudget.Forms.Properties.Resources.ProgressEDEAnalyze, false);

        }

        private void ubOK_Click(object sender, EventArgs e)
        {
            // Rows are identified only by the hidden link column; without it there is nothing to
            // send, so the click only logs.
            if (ultraGrid.DisplayLayout.Bands[0].Columns.IndexOf("link") == -1)
            {
                ClientLogger.Error("Грид не содержит колонки link, не возможно получить список отобранных документов");
                return;
            }

            StringCollection documentList = new StringCollection();
            foreach (UltraGridRow ultragridrow in ultraGrid.Rows)
            {
                // The checkbox is read through its display Text, so a row counts as chosen only
                // when that text is exactly "True".
                if (ultragridrow.Cells["checked"].Text == "True")
                {
                    documentList.Add(ultragridrow.Cells["link"].Value.ToString());
                }
            }

            // With nothing checked the form closes without calling the server, and m_hasSaved
            // stays false, so no reload happens on close.
            if (documentList.Count < 1)
            {
                ClientLogger.Debug("Не выбрали ни одного документа для приема, закроем форму.");
                Close();
                return;
            }

            ClientLogger.Debug(string.Format("Отобрано {0} документов для электронного приема", documentList.Count));

            StringBuilder sqlForDocumentCancel = new StringBuilder();
            // Example: checked links "12", "x" and "40" give the create line, then "insert
            // #smartedelinks select 12" and "insert #smartedelinks select 40"; a link that does
            // not parse as int is skipped.
            sqlForDocumentCancel.AppendLine("create table #smartedelinks (link int)");
            foreach (string link in documentList)
            {
                int linkValue;
                if (int.TryParse(link, out linkValue))
                {
                    sqlForDocumentCancel.AppendFormat("insert #smartedelinks select {0}{1}", linkValue, Environment.NewLine);
                }
            }

            // The selection is appended after the analysis script, so the server receives the same
            // file-loading script followed by the temporary link table.
            m_script = string.Format("{0}{1}{2}", m_script, Environment.NewLine, sqlForDocumentCancel);

            // Disabling OK here means a second click while saving cannot append the selection to
            // m_script again.
            ubOK.Enabled = false;
            m_statusmanager.ShowProgress = true;
            Utils.StartToWork(bwEDESaveDocuments_DoWork, bwEDESaveDocuments_RunWorkerCompleted, null);
            m_statusmanager.StartProgress(LanvoNo.SmartBudget.Forms.Properties.Resources.ProgressEDEApply, false);
        }

        /// <summary>
        /// Runs off the UI thread; e.Result ends up as the failed service lookup, the query result,
        /// or an error result object built from a caught exception.
        /// </summary>
        private void bwEDEGetDocumentList_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                IParser parser = ParserBuilder.GetParser(m_fileName);

                // Order is schema create script, parser create script, then parser insert script,
                // each separated by a newline; m_script keeps this for the save step.
                m_script = string.Format("{0}{3}{1}{3}{2}", m_documentSchema.TableSchemas.SqlScriptCreate, parser.SqlScriptCreate, parser.SqlScriptInsert, Environment.NewLine);
                ServerGetResult result = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);

                // A failed service lookup is handed unchanged to the completion handler, which
                // shows it and closes the form.
                if (!result.Success)
                {
                    e.Result = result;
                    return;
                }
                ServerQueryResult qr = result.Service.EDEGetDocumentList(SmartClientSettings.ConnectionString, m_script, m_documentSchema.ObjectProperties.Code);
                e.Result = qr;

                if (!qr.Success)
                {
                    ClientLogger.Error(string.Format("Ошибка на сервисе при электронном приеме. {0}", qr.LogMessage));
                    return;
                }

                // Data arrives packed as bytes and is replaced by the unpacked DataSet only on
                // success; the completion handler binds that DataSet directly.
                qr.Data = Utils.UnPackData<DataSet>(qr.Data as Byte[]);
            }
            catch (Exception error)
            {
                ClientLogger.Error("Ошибка при электронном приеме документов", error);
                e.Result = ServiceWrapper.GetResultObject(null, error);
            }
        }

        private void bwEDEGetDocumentList_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            m_statusmanager.ShowProgress = false;
            ServerResult result = e.Result as ServerResult;
            // When ShowErrMsg reports an error the form closes, so the grid is never bound.
            if (Utils.ShowErrMsg(result, "Произошла ошибка при приеме документов. "))
            {
                Close();
                return;
            }

            ultraGrid.DataSource = (result as ServerQueryResult).Data;
            // The checkbox column is inserted at position 0 after binding, with updates allowed on
            // it alone because the designer turns updates off for the whole grid.
            UltraGridColumn columnChecked = ultraGrid.DisplayLayout.Bands[0].Columns.Insert(0, "checked");
            columnChecked.Header.Caption = "M";
            columnChecked.Style = ColumnStyle.CheckBox;
            columnChecked.Layout.Override.AllowUpdate = DefaultableBoolean.True;
            if (ultraGrid.DisplayLayout.Bands[0].Columns.IndexOf("link") != -1)
            {
                ultraGrid.DisplayLayout.Bands[0].Columns["link"].Hidden = true;
            }

            // по умолчанию выберем все чекбоксы
            foreach (UltraGridRow ultragridrow in ultraGrid.Rows)
            {
                // Every row starts checked, so pressing OK at once submits all listed documents.
                ultragridrow.Cells["checked"].Value = true;
            }
            ubOK.Enabled = true;
        }

        /// <summary>
        /// If the service lookup fails or an exception is caught, e.Result stays null; the
        /// completion handler then finds no protocol, shows an error box and still opens the empty
        /// protocol tab.
        /// </summary>
        private void bwEDESaveDocuments_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                ServerGetResult resultGet = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
                if (!resultGet.Success)
                {
                    return;
                }

                #region Электронный прием
                ServerResult result = resultGet.Service.EDESaveDocuments(SmartClientSettings.ConnectionString, m_script, m_documentSchema.ObjectProperties.Code);
                #endregion

                if (!result.Success)
                {
                    ClientLogger.Error(string.Format("Ошибка на сервисе при приеме. {0}", result.LogMessage));
                }

                // Recorded on the worker thread and read only later in FormClosing.
                m_hasSaved = (result as ServerResult).Success;
                e.Result = result;
            }
            catch (System.Net.WebException error)
            {
                ClientLogger.Error(string.Format("WebException при электронном приеме документов [{0}]", SmartClientSettings.ConnectionString), error);
            }
            catch (Exception error)
            {
                ClientLogger.Error("Ошибка при электронном приеме документов, сохранение.", error);
            }
        }

        private void bwEDESaveDocuments_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                m_statusmanager.ShowProgress = false;
                // The protocol is taken from Data as a string; if the result is not a
                // ServerQueryResult or Data is not a string, protocol becomes "".
                ServerQueryResult result = e.Result as ServerQueryResult;
                Utils.ShowErrMsg(result, "Произошла ошибка при приеме документов");

                string protocol = result != null ? result.Data as string : "";
                if (Misc.IsStringEmpty(protocol))
                {
                    ClientLogger.Error("Строка с html-протоколом не инициализирована");
                    MessageBox.Show("Произошла ошибка при приеме документов", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // The toolbar appears only now, so save, print and export act on a protocol that
                // has already arrived.
                toolbarsManager.Visible = true;
                m_protocol = protocol;
                webBrowser.DocumentText = protocol;
                // Tabs[1] is the page holding the browser and the close button.
                ultraTabControl.SelectedTab = ultraTabControl.Tabs[1];
            }
            catch (Exception error)
            {
                ClientLogger.Error("Ошибка обработки данных электронного приема", error);
                MessageBox.Show("Ошибка обработки данных электронного приема", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void FormEDE_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Reload happens only after a successful save and only when the client setting
                // asks for it.
                if (m_hasSaved && SmartClientSettings.RefreshDocumentList)
                {
                    if (m_docListForm == null)
                    {
                        ClientLogger.Error("Невозможно обновить список документов m_docListForm == null");
                    }
                    else
                    {
                        m_docListForm.LoadDocumentListFromServer();
                    }
                }

                if (webBrowser != null && !webBrowser.IsDisposed)
                {
                    webBrowser.Dispose();
                }
            }
            catch (Exception error)
            {
                ClientLogger.Error("Ошибка при закрытии формы приема", error);
            }

            // Outside the try block, so the bounds are saved even if the reload or disposal fails.
            SaveBounds();
        }

        #endregion

        #endregion

        private void ubCheckAll_Click(object sender, EventArgs e)
        {
            CheckUnCheck(true);
        }

        private void ubUncheckAll_Click(object sender, EventArgs e)
        {
            CheckUnCheck(false);
        }

        private void CheckUnCheck(bool checkState)
        {
            // Before the list is bound there is no link column, so the check buttons do nothing.
            if (ultraGrid.DisplayLayout.Bands[0].Columns.IndexOf("link") == -1)
            {
                return;
            }

            foreach (UltraGridRow ultragridrow in ultraGrid.Rows)
            {
                ultragridrow.Cells["checked"].Value = checkState;
            }
        }

        private void ubInvertSelection_Click(object sender, EventArgs e)
        {
            if (ultraGrid.DisplayLayout.Bands[0].Columns.IndexOf("link") == -1)
            {
                return;
            }

            foreach (UltraGridRow ultragridrow in ultraGrid.Rows)
            {
                // Same Text comparison as ubOK_Click: any value whose text is not "True" becomes
                // checked.
                if (ultragridrow.Cells["checked"].Text == "True")
                {
                    ultragridrow.Cells["checked"].Value = false;
                }
                else
                {
                    ultragridrow.Cells["checked"].Value = true;
                }
            }
        }

        private void ubClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Keys match the ButtonTool keys created in InitializeComponent.
            switch (e.Tool.Key)
            {
                case "btSave":
                    SaveProtocol(true);
                    break;

                case "btExcel":
                    {
                        // Export writes the protocol to the PROTOCOLS folder without a dialog; an
                        // empty name means saving failed and the error was already shown.
                        string tmpFileName = SaveProtocol(false);
                        if (Misc.IsStringEmpty(tmpFileName))
                            break;

                        // The file opened is the name Utils.GetUtcAppendedFileName returns for the
                        // saved path, while the Word branch opens the saved path itself.
                        string fileName = Utils.GetUtcAppendedFileName(tmpFileName);
                        ExcelWrapper.OpenFile(fileName);
                        break;
                    }

                case "btWord":
                    {
                        string tmpFileName = SaveProtocol(false);
                        if (Misc.IsStringEmpty(tmpFileName))
                            break;

                        FormTransferDocumets.OpenWithWord(tmpFileName);
                        break;
                    }

                case "btPrint":
                    webBrowser.ShowPrintDialog();
                    break;

                case "btExit":
                    Close();
                    break;
            }
        }

        /// <summary>
        /// Returns the path written, or "" when the dialog is cancelled or writing fails. Example:
        /// m_fileName "C:\in\data.xml" gives the default name "ede_save_protocol_data_xml.html".
        /// </summary>
        private string SaveProtocol(bool showSaveDialog)
        {
            string fileName = "";
            StreamWriter stream = null;
            try
            {
                fileName = Path.GetFileName(m_fileName);
                fileName = string.Format("ede_save_protocol_{0}.html", fileName.Replace('.', '_'));

                if (showSaveDialog)
                {
                    saveDialog.FileName = fileName;
                    if (saveDialog.ShowDialog() != DialogResult.OK || saveDialog.FileName == "")
                    {
                        return "";
                    }

                    fileName = saveDialog.FileName;
                }
                else
                {
                    // Without the dialog the default name is placed in the directory that
                    // Mapper.DirPath returns for "PROTOCOLS", and an existing file of that name is
                    // overwritten.
                    fileName = string.Format("{0}\\{1}", Mapper.DirPath("PROTOCOLS"), fileName);
                }

                // The protocol is written in the windows-1251 encoding, replacing any existing
                // file.
                stream = new StreamWriter(fileName, false, Encoding.GetEncoding("windows-1251"));
                stream.Write(m_protocol);
                stream.Close();
                stream.Dispose();

                return fileName;
            }
            catch (Exception exception)
            {
                ClientLogger.Error(string.Format("Ошибка сохранения протокола {0}", fileName), exception);
                MessageBox.Show(string.Format("Ошибка сохранения протокола. {0}", exception.Message), "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Covers the exception path, where the stream was opened but not yet closed.
                if (stream != null) stream.Dispose();
            }
            return "";
        }
    }
}

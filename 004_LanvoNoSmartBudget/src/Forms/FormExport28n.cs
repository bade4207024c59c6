/*
 * Collects a date range, document types 1 and/or 5 and up to four optional dictionary selections,
 * then exports the matching data to arj archives in a folder the user picks. Ticking a selection
 * checkbox opens its dictionary and keeps the chosen record links, comma-joined, in the checkbox's
 * OtborArr tag. The Execute button packs everything into ExportParameters and starts bwExport. On
 * the worker thread, DoWork recreates four per-user selection rows in object_var, reads their
 * links back, fills object_var_records, and calls V_EOD_FO2FNS once per document type, one table
 * per type. RunWorkerCompleted, on the UI thread, writes each row's cText to a cp1251 file,
 * archives it with arj32 and deletes the plain file.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;
using KSCommon.Services;

namespace LanvoNo.SmartBudget.Forms
{
    public partial class FormExport28n : BoundsStorableForm
    {
        /// <summary>
        /// Drives the status bar's progress panel. It is given IsBusy so it can ask whether the
        /// export worker is still running.
        /// </summary>
        StatusBarManager m_statusmanager;
        public FormExport28n()
        {
            InitializeComponent();
            m_statusmanager = new StatusBarManager(statusBar, IsBusy);
        }

        private void FormExport28n_Load(object sender, EventArgs e)
        {
            // All four selections start as "all elements". Until the user picks something, each
            // OtborArr stays the empty string passed to OtborArg below.
            ultraLabel6.Text = ultraLabel7.Text = ultraLabel8.Text = ultraLabel9.Text = "Отобраны все элементы";
            // Replaces the designer's plain string tags with OtborArg objects.
            // UltraCheckEditor_CheckedChanged and buttonExec_Click cast Tag to OtborArg, so they
            // depend on Load having run first.
            uceBudgetAccounts.Tag = new OtborArg("28n_baccount", "", "", "");
            uceOKATO.Tag = new OtborArg("28n_ate", "", "", "");
            uceIncome.Tag = new OtborArg("DICTIONARY_KBK_ALL", "", "", "");
            uceIFNS.Tag = new OtborArg("28n_imns", "", "", "");

            // Panels 1 and 2 (progress and period) are hidden until an export starts. Panel 0
            // sizes itself automatically.
            statusBar.Panels[1].Visible = false;
            statusBar.Panels[2].Visible = false;
            // Restores the saved window bounds. SaveBounds in FormExport28n_FormClosing is the
            // matching save.
            LoadBounds();
        }

        // имеются-ли выполняющиеся задачи
        bool IsBusy()
        {
            // Once the status bar has been disposed (the form is closing), this reports not busy
            // whatever state the worker is in.
            return (statusBar != null && !statusBar.IsDisposed) ? bwExport.IsBusy : false;
        }

        #region Выбор отборов через диалог с справочником
        /// <summary>
        /// Shared by all four selection checkboxes. uce.Name chooses which label shows the result.
        /// </summary>
        private void UltraCheckEditor_CheckedChanged(object sender, EventArgs e)
        {
            UltraCheckEditor uce = sender as UltraCheckEditor;
            // Only ticking opens the dictionary. Unticking returns here and leaves both OtborArr
            // and the label as they were.
            if (uce == null || !uce.Checked)
                return;
            OtborArg oa = uce.Tag as OtborArg;

            string dictionaryCode = oa.dictCode;
            Dictionary dl = new Dictionary(dictionaryCode, oa.OtborArr);
            // The previous selection (oa.OtborArr) is passed in. If the dictionary cannot be
            // loaded, the error is logged and nothing else changes.
            if (!dl.GetDictionaryWithProgress())
            {
                ClientLogger.Error(string.Format("Не инициализированный справочник [{0}]", dictionaryCode));
                return;
            }
            dl.Show();
            // A null result leaves the earlier selection as it was. An array, even an empty one,
            // replaces it.
            string[] selectedLinks = dl.SelectedLinks;
            if (selectedLinks == null)
                return;

            // Example: picking records 12, 15 and 40 stores "12,15,40", and the label reads
            // "Отобрано элементов: 3". An empty array stores "".
            oa.OtborArr = String.Join(",", selectedLinks);

            string linkText;
            // A first element of "" counts as selecting everything, which matches the empty
            // default set in Load.
            if (selectedLinks.Length == 0 || selectedLinks[0] == "")
                linkText = "Отобраны все элементы";
            else
                linkText = String.Format("Отобрано элементов: {0}",
                    selectedLinks.Length);

            switch (uce.Name)
            {
                case "uceBudgetAccounts":
                    ultraLabel6.Text = linkText;
                    break;

                case "uceOKATO":
                    ultraLabel7.Text = linkText;
                    break;

                case "uceIncome":
                    ultraLabel8.Text = linkText;
                    break;

                case "uceIFNS":
                    ultraLabel9.Text = linkText;
                    break;
            }
        }
        #endregion


        /// <summary>
        /// Requires at least one document type. An already running export makes the click do
        /// nothing, because RunWorkerAsync throws InvalidOperationException on a busy worker.
        /// </summary>
        private void buttonExec_Click(object sender, EventArgs e)
        {
            if (!uceDocumentType1.Checked && !uceDocumentType5.Checked)
            {
                MessageBox.Show("Не выбран тип документа для выгрузки");
                return;
            }

            if (bwExport.IsBusy) return;

            ExportParameters exportParameters = new ExportParameters();

            // подготовим параметры для выполнения
            exportParameters.beginDate = CustomDateTime.ConvertToYMD(ultraDateTimeEditor1.DateTime.ToShortDateString(), CustomDateTime.DF.YMD);
            // Both dates go through CustomDateTime.ConvertToYMD. GetExportSqlScript pastes the
            // resulting strings into quoted SQL literals.
            exportParameters.endDate = CustomDateTime.ConvertToYMD(ultraDateTimeEditor2.DateTime.ToShortDateString(), CustomDateTime.DF.YMD);
            // Kept as the text "1" or "0" because it is put into the procedure call unquoted, as
            // its last argument.
            exportParameters.notCreateEmptyFiles = uceNotCreateEmpty.Checked ? "1" : "0";
            exportParameters.documentTypes = new StringCollection();
            if (uceDocumentType1.Checked) exportParameters.documentTypes.Add("1");
            if (uceDocumentType5.Checked) exportParameters.documentTypes.Add("5");


            // These four arrays are parallel by index: 0 budget accounts, 1 IFNS, 2 OKATO, 3
            // income. That order matches orders 1 to 4 and the names БЮДЖЕТ, ИФНС, АТЕ and ДОХОДЫ
            // inserted by GetDeleteSelectionsSqlScripts.
            exportParameters.selectionNames = new string[] { "счета бюджета", "ИМНС", "ОКАТО", "доходов" };
            exportParameters.rowFilters = new string[] { "orders = 1", "orders = 2", "orders = 3", "orders = 4" };
            exportParameters.links = new string[exportParameters.selectionNames.Length];
            // The order here must follow selectionNames, not the on-screen order. Index 1 is IFNS,
            // whose checkbox is the last one on the form.
            UltraCheckEditor[] uceChecks = new UltraCheckEditor[] { uceBudgetAccounts, uceIFNS, uceOKATO, uceIncome };

            for (int i = 0; i < uceChecks.Length; i++)
                exportParameters.links[i] = (uceChecks[i].Tag as OtborArg).OtborArr;

            bwExport.RunWorkerAsync(exportParameters);
            // The progress bar starts right after the worker is queued. IsBusy then reports true
            // until the worker finishes.
            m_statusmanager.StartProgress(Properties.Resources.ProgressExport28n, false);
        }


        // Удаление старых файлов посылок текущего года
        private void DeleteOldFiles(string path)
        {
            // Runs before the new files are written, so only archives left from earlier runs are
            // removed.
            DirectoryInfo di = new DirectoryInfo(path);
            // The mask is "T0", five one-character wildcards, the last digit of the current year
            // and ".arj". Substring(3) of a four-digit year keeps only its last digit, so a year
            // ending in 7 gives "T0?????7.arj".
            FileInfo[] files = di.GetFiles("T0?????" + System.DateTime.Now.Year.ToString().Substring(3) + ".arj");
            foreach (FileInfo file in files)
            {
                // A file that cannot be deleted is logged and skipped. The remaining files are
                // still tried.
                try { file.Delete(); }
                catch (Exception ex)
                {
                    ClientLogger.Error(String.Format("Ошибка при попытке удалить старые файл 28Н [{0}]", file.Name), ex);
                }
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Every step sets e.Result before it can fail. RunWorkerCompleted therefore receives the
        /// result of the last step attempted, and Utils.ShowErrMsg reports that one.
        /// </summary>
        private void bwExport_DoWork(object sender, DoWorkEventArgs e)
        {
            ExportParameters exportParameters = (ExportParameters)e.Argument;

            // получаем сервис
            ServerGetResult svcResult = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
            // If the service cannot be obtained, its failure result goes straight to
            // RunWorkerCompleted.
            if (!svcResult.Success)
            {
                e.Result = svcResult;
                return;
            }
            // сначала удалим старые отборы для 28Н, если они есть, а также создадим новые
            string sqlScript = GetDeleteSelectionsSqlScripts();
            ClientLogger.Debug("Удаляем из object_var старые отборы для 28Н, создаем новые");
            ServerResult svcSelResult;
            try
            {
                // A single batch deletes this user's previous four selection rows and inserts four
                // fresh ones. The new links are not returned, so they are queried next.
                svcSelResult = svcResult.Service.ExecuteNonQuery(SmartClientSettings.ConnectionString, sqlScript);
                e.Result = svcSelResult;
                if (!svcSelResult.Success)
                {
                    ClientLogger.Error(String.Format("Ошибка на сервисе при удалении из object_var старых отборов. {0}", svcSelResult.LogMessage));
                    return;
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка при удалении из object_var старых отборов для 28 и создании новых", ex);
                e.Result = ServiceWrapper.GetResultObject(null, ex);
                return;
            }

            // теперь получим созданные линки на отборы
            sqlScript = string.Format("SELECT link,orders,name FROM object_var " +
                "WHERE users = (select user_id('{0}')) AND object=(select dbo.obj_id('SQUERY_OTBOR')) AND orders IN (1,2,3,4) " +
                "AND name IN ('БЮДЖЕТ','ИФНС','АТЕ','ДОХОДЫ')", EscapeSqlString(SmartClientSettings.UserName));
            ClientLogger.Debug("Получаем линки на созданные в object_var отборы 28Н");
            // The read-back matches the same user, object, orders and names the insert used. Each
            // row's orders value lets GetSelectionLinks match it to a selection index.
            ServerResult svcSelResultLinks = Query.GetDataSet(SmartClientSettings.ConnectionString, sqlScript);
            e.Result = svcSelResultLinks;
            if (!svcSelResultLinks.Success)
            {
                ClientLogger.Error(String.Format("Ошибка получения линков на отборы. {0}", svcSelResultLinks.LogMessage));
                return;
            }
            // The cast assumes a successful GetDataSet returns a ServerQueryResult.
            DataSet resultDatasetLinks = ((ServerQueryResult)svcSelResultLinks).Data as DataSet;
            if (resultDatasetLinks == null || resultDatasetLinks.Tables.Count < 1)
            {
                ClientLogger.Error(String.Format("Не удалось получить линки на созданные отборы по 28Н"));
                e.Result = ServiceWrapper.GetResultObject(null, new Exception("Не удалось получить линки на созданные отборы по 28Н"));
                return;
            }
            // получим отбор для каждого уровня по отдельности
            string[] selectionLinks = GetSelectionLinks(resultDatasetLinks, exportParameters);
            // Null means a selection the user actually made has no matching object_var row. The
            // export stops here instead of running with an incomplete filter.
            if (selectionLinks == null)
            {
                e.Result = ServiceWrapper.GetResultObject(null, new Exception("Не удалось получить линки на созданные отборы по 28Н"));
                return;
            }

            // Заполним созданные отборы значениями
            sqlScript = GetFillValuesSqlScripts(selectionLinks, exportParameters);
            ClientLogger.Debug("Заполняем object_var_records значениями отборов");
            try
            {
                // Fills object_var_records for the selections the user made. Selections left at
                // "all" keep link "0" and get no records.
                svcSelResult = svcResult.Service.ExecuteNonQuery(SmartClientSettings.ConnectionString, sqlScript);
                e.Result = svcSelResult;
                if (!svcSelResult.Success)
                {
                    ClientLogger.Error("Ошибка на сервисе Не удалось заполнить object_var_records значениями отборов");
                    return;
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Не удалось заполнить object_var_records значениями отборов", ex);
                e.Result = ServiceWrapper.GetResultObject(null, ex);
                return;
            }


            // The variable is reused to collect one result table per document type. Its earlier
            // contents were only needed for GetSelectionLinks.
            resultDatasetLinks = new DataSet();
            // выгружаем информацию для документа
            foreach (string docType in exportParameters.documentTypes)
            {
                // сформируем скрипт
                sqlScript = GetExportSqlScript(selectionLinks, docType, exportParameters);

                ClientLogger.Debug(String.Format("Получение информации по 28н для типа документа {0}", docType));
                // A failing or empty document type is logged and skipped, and the other types are
                // still exported. If every type is skipped, an empty DataSet is passed on and no
                // files are written.
                ServerResult svcGetResult = Query.GetDataSet(SmartClientSettings.ConnectionString, sqlScript);

                if (!svcGetResult.Success)
                {
                    ClientLogger.Error(String.Format("Ошибка выгрузки информации по 28Н с сервиса. {0}", svcGetResult.LogMessage));
                    continue;
                }
                DataSet resultDataset = ((ServerQueryResult)svcGetResult).Data as DataSet;
                if (resultDataset == null || resultDataset.Tables.Count == 0 || resultDataset.Tables[0].Rows.Count == 0)
                {
                    ClientLogger.Debug(String.Format("При попытке выгрузить информацию по 28Н с сервиса получен пустой набор данных"));
                    continue;
                }
                // The table is named after its document type ("1" or "5"). Copy is needed because
                // a DataTable cannot belong to two DataSets at once, and Add would otherwise
                // throw.
                resultDataset.Tables[0].TableName = docType;
                resultDatasetLinks.Tables.Add(resultDataset.Tables[0].Copy());
            }

            ((ServerQueryResult)svcSelResult).Data = resultDatasetLinks;
        }

        // все таблицы с данными--> в файлы --> обработать arj-архиватором --> удалить temp-файлы 
        private void bwExport_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The exported tables arrive in the Data of the last ServerQueryResult that DoWork
            // assigned to e.Result.
            ServerResult resultMessage = e.Result as ServerResult;
            // Returns early if Utils.ShowErrMsg returns true. In that case no folder dialog is
            // shown and no files are touched.
            if (Utils.ShowErrMsg(resultMessage, "Произошла ошибка при получении информации для выгрузки. ")) return;
            DataSet resultDatasetLinks = ((ServerQueryResult)resultMessage).Data as DataSet;
            

            // вывод диалогового окна выбора папки для сохранения архива.
            if (folderBrowserDialog.ShowDialog() != DialogResult.OK)
                return;

            // удалить старые файлы посылки, если необходимо
            if (uceDeleteOldFiles.Checked)
                DeleteOldFiles(folderBrowserDialog.SelectedPath);

            // для каждой таблицы с информацией
            foreach (DataTable dataSetTable in resultDatasetLinks.Tables)
            {
                // заполним словарь имя файла - содержимое файла
                Dictionary<string, string> files = new Dictionary<string, string>();
                // Each row must have cNameFile and cText columns. The file name is taken relative
                // to the chosen folder.
                foreach (DataRow dr in dataSetTable.Rows)
                {
                    string fullFileName = String.Format("{0}\\{1}", folderBrowserDialog.SelectedPath, dr["cNameFile"]);
                    string fileContent = dr["cText"].ToString();
                    // Keys are full paths, so two rows in one table with the same cNameFile make
                    // Add throw.
                    files.Add(fullFileName, fileContent);
                }
                // запишем данные в файлы
                WriteDataToFiles(files);
                // заархивируем
                if (!ArjFiles(files))
                    return;

                // удаление файлов
                DeleteFiles(files);
            }
        }

        #region Методы для работы с отборами (получение запросов, линков на отборы, etc)

        // экранирование строкового значения для вставки в SQL
        private static string EscapeSqlString(string value)
        {
            // Doubling single quotes lets the user name sit inside a T-SQL string literal. A null
            // name stays null, and String.Format renders null as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }

        private string GetDeleteSelectionsSqlScripts()
        {
            StringBuilder sqlScript = new StringBuilder();
            // библиотека функций вызывается каждый раз в сценарии, т.к. каждый из них выполняется в сессии отдельной user
            sqlScript.AppendFormat("declare @user int,@object int set @object = dbo.obj_id('SQUERY_OTBOR') set @user = user_id('{0}')\r\n", EscapeSqlString(SmartClientSettings.UserName));
            // The old links are gathered into the temporary table #vol, which DEL_STEP reads
            // through its table-name argument. #vol is then dropped so the batch can run again in
            // the same session.
            sqlScript.AppendLine("SELECT DISTINCT link INTO #vol FROM object_var WHERE users = @user AND object=@object AND orders IN (1,2,3,4) " +
                "AND name IN ('БЮДЖЕТ','ИФНС','АТЕ','ДОХОДЫ')");
            sqlScript.AppendLine("EXECUTE DEL_STEP 'object_var',link,'#vol'");
            sqlScript.AppendLine("DROP TABLE #vol");
            // The four inserted rows carry orders 1 to 4. The read-back query in bwExport_DoWork
            // and the rowFilters in buttonExec_Click both depend on those values.
            sqlScript.AppendLine("INSERT INTO object_var (orders,name,object,users) VALUES ( 1,'БЮДЖЕТ',@object,@user)");
            sqlScript.AppendLine("INSERT INTO object_var (orders,name,object,users) VALUES ( 2,'ИФНС',@object,@user)");
            sqlScript.AppendLine("INSERT INTO object_var (orders,name,object,users) VALUES ( 3,'АТЕ',@object,@user)");
            sqlScript.AppendLine("INSERT INTO object_var (orders,name,object,users) VALUES ( 4,'ДОХОДЫ',@object,@user)");

            return sqlScript.ToString();
        }

        /// <summary>
        /// Starts every link at "0" and replaces only the slots the user selected. Example: if only
        /// OKATO was chosen, the result is {"0","0",link,"0"}, with link read from the orders = 3
        /// row.
        /// </summary>
        private string[] GetSelectionLinks(DataSet resultDataSet, ExportParameters exportParameters)
        {
            string[] selectionLinks = new string[] { "0", "0", "0", "0" };
            DataView dvLinks = resultDataSet.Tables[0].DefaultView;
            for (int i = 0; i < exportParameters.rowFilters.Length; i++)
            {
                if (!Misc.IsStringEmpty(exportParameters.links[i]))
                {
                    // The RowFilter changes on the same DefaultView for each index, and dvLinks[0]
                    // takes the first matching row.
                    dvLinks.RowFilter = exportParameters.rowFilters[i];
                    // A missing row or a DBNull link for a selection the user made makes the whole
                    // method return null.
                    if (dvLinks.Count == 0 || dvLinks[0]["link"] == DBNull.Value)
                    {
                        ClientLogger.Error(String.Format("Не удалось получить линк на созданный отбор {0} по 28Н", exportParameters.selectionNames[i]));
                        return null;
                    }
                    selectionLinks[i] = dvLinks[0]["link"].ToString();
                }
            }
            return selectionLinks;
        }

        /// <summary>
        /// For each selection the user made, the script clears that selection's old records and
        /// then inserts one record per chosen link.
        /// </summary>
        private string GetFillValuesSqlScripts(string[] selectionLinks, ExportParameters exportParameters)
        {
            StringBuilder sqlScript = new StringBuilder();
            for (int i = 0; i < selectionLinks.Length; i++)
            {
                if (!Misc.IsStringEmpty(exportParameters.links[i]))
                {
                    string[] links = exportParameters.links[i].Split(new char[] { ',' });
                    sqlScript.AppendFormat(String.Format("DELETE object_var_records WHERE link_up = {0}\r\n", selectionLinks[i]));
                    foreach (string linkValue in links)
                    {
                        long recordLink;
                        // Each entry is trimmed and must parse as a long, otherwise it is dropped.
                        // Example: "12, 15,x" inserts 12 and 15. Only numeric values reach the SQL
                        // text.
                        if (!long.TryParse(linkValue.Trim(), out recordLink))
                            continue;
                        sqlScript.AppendFormat(String.Format("INSERT object_var_records (link_up,record) VALUES ({0},{1})\r\n",
                                    selectionLinks[i], recordLink));
                    }
                }
            }
            return sqlScript.ToString();
        }

        private string GetExportSqlScript(string[] selectionLinks, string documentType, ExportParameters exportParameters)
        {
            string[] sqlScriptParamArray = new string[]
            {
                exportParameters.beginDate,
                exportParameters.endDate,
                selectionLinks[0],
                selectionLinks[1],
                selectionLinks[2],
                selectionLinks[3],
                CustomDateTime.ConvertToYMD(DateTime.Now.ToShortDateString(), CustomDateTime.DF.YMD),
                exportParameters.notCreateEmptyFiles,
                documentType
            };
            // The placeholders are reordered for the procedure. Example: for links {B,I,O,D}, the
            // call passes the document type first, then begin and end dates, then I, O, D and B,
            // then today's date, then the empty-files flag.
            return String.Format("exec V_EOD_FO2FNS {8},'{0}','{1}','{3}','{4}','{5}','{2}','{6}',{7}", sqlScriptParamArray);
        }

        // заархивировать файл(ы) через arj-архиватор
        private bool ArjFiles(Dictionary<string, string> files)
        {
            // Each file becomes its own archive next to it. The first failure shows a message and
            // returns false, and the caller then stops processing all remaining tables.
            foreach (string fullFileName in files.Keys)
            {
                FileInfo file = new FileInfo(fullFileName);
                string archiveFullPath;
                // The text after the last dot is replaced with ".arj", so "name.txt" becomes
                // "name.arj". A name with no dot gets ".arj" appended.
                if (file.Name.IndexOf('.') > -1)
                    archiveFullPath = Path.Combine(file.DirectoryName, file.Name.Substring(0, file.Name.LastIndexOf('.')) + ".arj");
                else
                    archiveFullPath = String.Format("{0}.arj", file.FullName);
                // запакуем файл
                ClientLogger.Debug(String.Format("Запаковка файла {0} в архив {1}.", file.FullName, archiveFullPath));
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                try
                {
                    // Any existing archive of that name is removed first, because arj's "a"
                    // command adds to an existing archive instead of replacing it.
                    if (File.Exists(archiveFullPath))
                        File.Delete(archiveFullPath);
                    process.StartInfo.FileName = "arj32";
                    // Only the bare file name is passed. It resolves against WorkingDirectory, so
                    // the archive stores the file without its folder path.
                    process.StartInfo.Arguments = " a \"" + archiveFullPath + "\" \"" + file.Name + "\"";
                    process.StartInfo.WorkingDirectory = file.DirectoryName;
                    process.Start();
                    // The wait happens on the UI thread, so the form does not respond while arj32
                    // runs.
                    process.WaitForExit();
                    process.Close();
                }
                catch (IOException ex)
                {
                    ClientLogger.Error("IOException при упаковке файла.", ex);
                    MessageBox.Show("Ошибка при упаковке файла.\r\n" + ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                catch (Exception ex)
                {
                    ClientLogger.Error("Exception при упаковке файла.", ex);
                    MessageBox.Show("Ошибка при упаковке файла.\r\n" + ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            return true;
        }

        private void WriteDataToFiles(Dictionary<string, string> files)
        {
            StreamWriter streamWriter;
            // запишем данные в файлы
            foreach (string fullFileName in files.Keys)
            {
                try
                {
                    // Opens with append set to false, so an existing file is overwritten. Code
                    // page 1251 is the Windows Cyrillic encoding.
                    streamWriter = new StreamWriter(fullFileName, false, Encoding.GetEncoding(1251));
                    streamWriter.Write(files[fullFileName]);
                    streamWriter.Close();
                }
                catch (Exception ex)
                {
                    ClientLogger.Error(String.Format("Ошибка при записи в файл {0}", fullFileName), ex);
                    // A failed write only shows a message and moves on to the next file. The
                    // caller still tries to archive every file in the dictionary.
                    MessageBox.Show("Ошибка при записи в файл.\r\n" + ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Removes the plain files after archiving, so only the .arj archives remain. Files that
        /// are missing or cannot be deleted are skipped, and a failed delete is also logged.
        /// </summary>
        private void DeleteFiles(Dictionary<string, string> files)
        {
            foreach (string fullFileName in files.Keys)
            {
                // теперь удалим файл
                if (File.Exists(fullFileName))
                    try { File.Delete(fullFileName); }
                    catch (Exception ex) { ClientLogger.Error(String.Format("Ошибка при удалении файла {0}", fullFileName), ex); }
            }
        }
        #endregion



        /// <summary>
        /// Saves the window bounds on every close, including closes through the Cancel button and
        /// the form's CancelButton.
        /// </summary>
        private void FormExport28n_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveBounds();
        }


    }
}

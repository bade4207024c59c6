/*
 * Drives one report from setup to Excel output for a report form: it loads settings and the user,
 * builds the selection controls, picks a variant and shows the form modally. On execute, it checks
 * required selections and packs every control value into a fourteen-argument request. It then
 * chains three background workers: one fetches the report DataSet, one validates it and exports it
 * to DBF with an ini file while fetching any missing template, modules and repmaker_h.xls, and the
 * last opens the Excel wrapper. Stages hand over through fields shared with their completion
 * handlers (reportData, dllError, fmProgress). Each completion closes the progress form before the
 * next stage shows a new one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;
using LanvoNo.SmartBudget.Classes;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using KSCommon.Services;
using System.Net;
using System.ComponentModel;
using Allabex.Reports;
using System.Data.SqlClient;


namespace LanvoNo.SmartBudget.Forms
{
    /// <summary>
    /// Класс отчета, вызывается при открытии формы отчета и содержит все процедуры и функции отчета
    /// </summary>
    public class ReportClass
    {


        #region Переменные класса

        /// <summary>
        /// Переменная, содержащая вариант отчета
        /// </summary>
        private String m_variant;
        /// <summary>
        /// Переменная, содержащая линк отчета
        /// </summary>
        private String m_link;
        /// <summary>
        /// Переменная, содержащая код отчета
        /// </summary>
        private String m_squeryCode;
        /// <summary>
        /// Переменная, содержащая генератор отчета
        /// </summary>
        private String m_generator;

        #endregion

        #region Переменные, содержащие вводимые на форму значения

        /// <summary>
        /// Структура, в которую складываются DataSet'ы со значениями настроек отчета(ссылками и т.д.)
        /// </summary>
        private DataSet myDS;
        /// <summary>
        /// Структура, в которую складывается информация об элементах отбора(деревьях, списках, и т.д.)
        /// </summary>
        private FormNewReport fnr;
        /// <summary>
        /// Структура, в которую складывается информация об элементах отбора(деревьях, списках, и т.д.)
        /// </summary>
        private ReportControls rc;
        /// <summary>
        /// Структура, в которую складывается информация о панели инструментов.
        /// </summary>
        private ToolBarManager m_toolBarManager;
        /// <summary>
        /// Структура, в которую складываются DataSet'ы со значениямидля основного отчета
        /// </summary>
        private DataSet reportData;
        /// <summary>
        /// Структура, в которую складывается информационное сообщение
        /// </summary>
        private FormMessage fmProgress;
        /// <summary>
        /// Структура, в которую складывается процесс выполнения функции
        /// </summary>
        private BackgroundWorker bwGetData;
        /// <summary>
        /// Структура, в которую складывается процесс выполнения функции
        /// </summary>
        private BackgroundWorker bwGenDBF;
        /// <summary>
        /// Структура, в которую складывается процесс выполнения функции
        /// </summary>
        private BackgroundWorker bwCallExcl;
        /// <summary>
        /// Структура, в которую складывается ошибка при вызове DLL  и т.д.
        /// </summary>
        bool dllError;


        #endregion

        #region Методы обработки и получения данных класса

        /// <summary>
        /// Компоновка класса происходит по шаблону "Экземпляр класса"
        /// </summary>
        /// <param name="fnr"></param>
        /// <param name="variant"></param>
        /// <param name="link"></param>
        /// <param name="squeryCode"></param>
        /// <param name="generator"></param>
        public ReportClass(FormNewReport fnr1, string variant, string link, string squeryCode, string generator)
        {
            // The form keeps a gate link and query code that are already set on it. The link fills
            // gateLink only when it is null, and squeryCode replaces the form's code only when it
            // is non-empty.
            fnr = fnr1;
            if (fnr.gateLink == null) fnr.gateLink = link;

            m_variant = variant;
            m_link = link;
            m_squeryCode = squeryCode;
            if (!string.IsNullOrEmpty(squeryCode)) fnr.m_squeryCode = squeryCode;
            m_generator = generator;

            // bwGetData is always null at this point, so each worker is created once per instance.
            // When started from the UI thread, their completed handlers run back on it, and that
            // is where the chain moves on to the next worker.
            if (bwGetData == null)
            {
                bwGetData = new BackgroundWorker();
                bwGetData.DoWork += new DoWorkEventHandler(getData);
                bwGetData.RunWorkerCompleted += new RunWorkerCompletedEventHandler(getDataCompleted);
            }

            bwGenDBF = new BackgroundWorker();
            bwGenDBF.DoWork += new DoWorkEventHandler(bwGenDBF_DoWork);
            bwGenDBF.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwGenDBF_RunWorkerCompleted);

            bwCallExcl = new BackgroundWorker();
            bwCallExcl.DoWork += new DoWorkEventHandler(bwCallExcl_DoWork);
            bwCallExcl.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwCallExcl_RunWorkerCompleted);
        }

        /// <summary>
        /// Получение панели инструментов
        /// </summary>
        public void getToolBar()
        {
            ObjectManagerParams objToolBarManagerParams = new ObjectManagerParams();
            objToolBarManagerParams.connectionString = SmartClientSettings.ConnectionString;
            objToolBarManagerParams.fileName = Mapper.DirPath("TOOLBARS\\") + String.Format("toolbar_{0}.xml", m_squeryCode);
            objToolBarManagerParams.isDownloadForced = SmartClientSettings.ForceToolbar;
            objToolBarManagerParams.operationArguments = new String[3];
            objToolBarManagerParams.operationArguments[0] = m_squeryCode;
            objToolBarManagerParams.operationArguments[1] = "1";
            objToolBarManagerParams.operationArguments[2] = "16";
            // The toolbar manager is keyed on the report's query code. If ObjectManager cannot
            // prepare a manager for it, the form gets no toolbar.
            m_toolBarManager = ToolBarManager.PrepareToolBarManager(m_squeryCode, false, "");
            ObjectManager toolBarObjectManager = ObjectManager.PrepareManager(m_toolBarManager);
            if (toolBarObjectManager == null) return;
            // The toolbar is loaded with progress before BuildToolbar reads it.
            toolBarObjectManager.GetManagedWithProgress();
            fnr.BuildToolbar(m_toolBarManager);
        }

        /// <summary>
        /// Создание основного списка
        /// </summary>
        public void Draw()
        {
            // Nothing is drawn until getReportControls has built rc, so getReportControls must run
            // first. ShowDialog blocks until the form is closed.
            if (rc == null) return;
            fnr.Draw(rc);
            fnr.ShowDialog();
        }

        /// <summary>
        /// Функция получения настроек
        /// </summary>
        /// <returns></returns>
        public void getReportControls()
        {
            String variant = m_variant;
            // myDS can be null when the server is unreachable, and the method then returns
            // without building controls; otherwise it assumes a "user" table with at least one row.
            myDS = getReportSettingsList(m_link, variant, m_squeryCode);
            if (myDS == null) return;
            DateManager dateManager = DateManager.GetDateManager();
            dateManager.GetData();
            // The first row of the user table supplies the user link used by the form, the
            // controls and the variant lookup.
            String userLink = myDS.Tables["user"].Rows[0]["link"].ToString();
            fnr.user = userLink;
            // Default dates for the controls come from DateManager's begin, end and current dates,
            // as short date strings in the current culture.
            rc = new ReportControls(myDS, userLink, dateManager.Begin.ToShortDateString(), dateManager.End.ToShortDateString(), dateManager.Current.ToShortDateString());
            rc.SetUserValue(myDS);
            if (rc.UseVariant())
            {
                // A variant argument is ignored when it is null and also when it is the literal
                // "null", the same placeholder createParams sends when no variant is used.
                if ((variant != null) && (variant != "null"))
                {
                    rc.setActiveVariant(variant);
                }
                // If no variant became active, the first entry of Variants() is used. An empty
                // list leaves the active variant empty, and a first entry that is not a
                // ReportVariant is only logged.
                if (rc.getActiveVariant() == "")
                {
                    Array vars = rc.Variants();
                    if (vars.Length > 0)
                    {
                        ReportVariant rv = vars.GetValue(0) as ReportVariant;
                        if (rv != null)
                        {
                            rc.setActiveVariant(rv.Link());
                        }
                        else
                        {
                            ClientLogger.Error(String.Format("Ошибка при получении линка первого варианта отчета {0}", rc.Title()));
                        }
                    }
                }

                // The variant DataSet is requested even when the active variant is still empty,
                // and the result, possibly null, goes straight to ApplyVariant.
                DataSet variantDS = getReportVariant(rc.Link(), rc.getActiveVariant(), userLink);
                rc.ApplyVariant(variantDS, userLink);
            }
        }

        /// <summary>
        /// Получение варианта отчета
        /// </summary>
        /// <param name="link"></param>
        /// <param name="variant"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        public static DataSet getReportVariant(Int32 link, String variant, String user)
        {
            // Returns null both when no manager can be prepared and when it yields no DataSet.
            // Only the second case tells the user a server connection is needed.
            DataSet varDS = null;
            ObjectManagerParams objVariantParams = new ObjectManagerParams();
            objVariantParams.connectionString = SmartClientSettings.ConnectionString;
            // The cache file is named after the numeric link, e.g. report_42.xml in REPS for link
            // 42. getReportSettingsList uses the same pattern with the gate link, so the two share
            // a file name when the links are equal.
            objVariantParams.fileName = String.Format("{0}\\report_{1}.xml", Mapper.DirPath("REPS"), link);
            objVariantParams.isDownloadForced = true;
            objVariantParams.operationArguments = new String[3];
            objVariantParams.operationArguments[0] = link.ToString();
            objVariantParams.operationArguments[1] = variant;
            objVariantParams.operationArguments[2] = user;
            NewReportManager reportVariantManager = NewReportManager.GetReportManager(objVariantParams);
            ObjectManager varObjectManager = ObjectManager.PrepareManager(reportVariantManager);
            if (varObjectManager != null)
            {
                varDS = varObjectManager.GetManagedObject() as DataSet;
                if (varDS == null)
                {
                    MessageBox.Show("Печать возможна только при установленной связи с сервером!");
                }
            }
            return varDS;
        }


        /// <summary>
        /// Функция получения настроек
        /// </summary>
        /// <returns></returns>
        private DataSet getReportSettingsList(String gateLink, String variant, String squeryCode)
        {
            // Follows the same null rules as getReportVariant. The four arguments are gate link,
            // variant, current user name and query code.
            DataSet ds = null;
            ObjectManagerParams objReportSettingsManager = new ObjectManagerParams();
            objReportSettingsManager.connectionString = SmartClientSettings.ConnectionString;
            objReportSettingsManager.fileName = String.Format("{0}\\report_{1}.xml", Mapper.DirPath("REPS"), gateLink);
            objReportSettingsManager.isDownloadForced = true;
            objReportSettingsManager.operationArguments = new String[4];
            objReportSettingsManager.operationArguments[0] = gateLink;
            objReportSettingsManager.operationArguments[1] = variant;
            objReportSettingsManager.operationArguments[2] = SmartClientSettings.UserName;
            objReportSettingsManager.operationArguments[3] = squeryCode;
            NewReportManager reportSettingsManager = NewReportManager.GetReportManager(objReportSettingsManager);
            ObjectManager objManager = ObjectManager.PrepareManager(reportSettingsManager);
            if (objManager != null)
            {
                ds = objManager.GetManagedObject() as DataSet;
                if (ds == null)
                {
                    MessageBox.Show("Печать возможна только при установленной связи с сервером!");
                }
            }
            return ds;
        }


        #endregion

        #region Методы исполнения отчета

        /// <summary>
        /// Функция обработки события "Выполнить"
        /// </summary>
        public void ExecuteReport()
        {
            // An empty string means every required selection is made. Any other value names what
            // is missing and is shown instead of running the report.
            String checkNotEmptyResult = fnr.getFirstRequiredNotChecked();
            if (checkNotEmptyResult == "")
            {
                // Values are saved to the form before rc is taken back from it, so the request
                // reflects what the user last entered.
                fnr.saveControlValues();
                rc = fnr.rc;
                ObjectManagerParams objReportDataManager = createParams(rc);

                // The worker starts before the progress form appears. Calling ExecuteReport again
                // while it is still busy makes RunWorkerAsync throw InvalidOperationException.
                bwGetData.RunWorkerAsync(objReportDataManager);

                fmProgress = new FormMessage("Пожалуйста подождите...", "Идет получение данных...");
                fmProgress.Show();
            }
            else
            {
                MessageBox.Show(String.Format("Для формирования отчета необходимо выбрать элементы в отборе:\r\n {0}", checkNotEmptyResult));
            }
        }

        /// <summary>
        /// Функция создания параметров полкдючения и получения недписляющей по ссылке информации
        /// </summary>
        /// <returns></returns>
        private ObjectManagerParams createParams(ReportControls rc)
        {
            // When the form has a group table, it is serialized and compressed, and the bytes are
            // sent as decimal text joined by commas, e.g. bytes 10, 200, 3 become "10,200,3".
            // Without a group table the argument is null, not an empty string.
            byte[] ba = null;
            if (fnr.groupTable1 != null)
            {
                MemoryStream ms = ObjectSerializer.Serialize(fnr.groupTable1);
                ba = Zipper.Compress(ms);
            }

            String strGroup = "";

            if (ba != null)
            {
                foreach (byte b in ba)
                {
                    strGroup = strGroup + b.ToString() + ",";
                }
                // Trimming drops the comma after the last byte. A compressed result with no bytes
                // leaves an empty string.
                if (strGroup.Length > 0) strGroup = strGroup.TrimEnd(new char[] { ',' });
            } else strGroup = null;


            String CommonControlsValues = "";
            String OtborControlsValues = "";

            foreach (ReportCommonControl rcc in rc.CommonControls())
            {
                // Each common control adds a code=value; pair. Combobox and optiongroup send the
                // 1-based position of the value in their comma-separated source, so source "A,B,C"
                // with value "B" gives code=2;. A value not in the source adds nothing, and a
                // value listed twice adds two pairs.
                switch (rcc.ControlType().ToLower())
                {
                    case "combobox":
                        String[] items = rcc.Source().Split(new char[] { ',' });
                        for (int i = 0; i < items.Length; i++)
                        {
                            if (items[i] == rcc.Value) CommonControlsValues += rcc.Code() + "=" + (i + 1) + ";";
                        }
                        break;
                    case "checkbox":
                        // Checkboxes send 1 only for the exact text "Вкл." and 0 for anything
                        // else, including an empty value.
                        if (rcc.Value == "Вкл.") CommonControlsValues += rcc.Code() + "=1;";
                        else CommonControlsValues += rcc.Code() + "=0;";
                        break;
                    case "optiongroup":
                        String[] optitems = rcc.Source().Split(new char[] { ',' });
                        for (int i = 0; i < optitems.Length; i++)
                        {
                            if (optitems[i] == rcc.Value) CommonControlsValues += rcc.Code() + "=" + (i + 1) + ";";
                        }
                        break;
                    case "datebox":
                        // Dates are sent as their text, without quotes.
                        CommonControlsValues = CommonControlsValues + rcc.Code() + "=" + rcc.Value + ";";
                        break;

                    default:
                        // Other controls are wrapped in doubled single quotes, so value abc
                        // becomes code=''abc'';.
                        CommonControlsValues = CommonControlsValues + rcc.Code() + "=''" + rcc.Value + "'';";
                        break;

                }

            }

            // Selections and trees use the same code=value; format, with SelectedLinks and
            // SelectedLink sent as they are.
            foreach (ReportOtbor ro in rc.Otbors())
            {
                OtborControlsValues = OtborControlsValues + ro.Code() + "=" + ro.SelectedLinks + ";";
            }

            String TreeValues = "";

            foreach (ReportTree rt in rc.Trees())
            {
                TreeValues = TreeValues + rt.Code() + "=" + rt.SelectedLink + ";";
            }

            ObjectManagerParams objReportDataManager = new ObjectManagerParams();
            objReportDataManager.connectionString = SmartClientSettings.ConnectionString;
            // The argument positions must match the order GetReportData reads them in
            // ReportManager. The length of fourteen is also what sends ReportManager to its
            // report-data request instead of settings.
            objReportDataManager.fileName = String.Format("{0}\\report_data_{1}.xml", Mapper.DirPath("REPS"), rc.Code());
            objReportDataManager.isDownloadForced = true;
            objReportDataManager.operationArguments = new String[14];
            objReportDataManager.operationArguments[0] = SmartClientSettings.UserName;
            objReportDataManager.operationArguments[1] = SmartClientSettings.ConnectionString;
            objReportDataManager.operationArguments[2] = rc.Code();
            objReportDataManager.operationArguments[3] = "";
            objReportDataManager.operationArguments[4] = Mapper.RepPath();
            objReportDataManager.operationArguments[5] = "";
            objReportDataManager.operationArguments[6] = CommonControlsValues;
            objReportDataManager.operationArguments[7] = OtborControlsValues;
            objReportDataManager.operationArguments[8] = rc.Title();
            objReportDataManager.operationArguments[9] = null;
            objReportDataManager.operationArguments[10] = TreeValues;
            objReportDataManager.operationArguments[11] = strGroup; //strClearedGroupTable
            objReportDataManager.operationArguments[12] = fnr.gateLink;
            if (rc.UseVariant())
            {
                objReportDataManager.operationArguments[13] = rc.getActiveVariant();
            }
            else
            {
                // Without variants the literal string "null" is sent, not a null reference.
                objReportDataManager.operationArguments[13] = "null";
            }

            return objReportDataManager;
        }


        /// <summary>
        /// Runs on a worker thread and writes its outcome to reportData rather than e.Result. Every
        /// failure, thrown or not, leaves reportData null for getDataCompleted to report.
        /// </summary>
        private void getData(object sender, DoWorkEventArgs e)
        {

            try
            {
                ObjectManagerParams objReportDataManager = (ObjectManagerParams)e.Argument;

                ReportManager reportDataManager = ReportManager.GetReportManager(objReportDataManager);
                ObjectManager objManager = ObjectManager.PrepareManager(reportDataManager);
                if (objManager != null)
                {
                    reportData = objManager.GetManagedObject() as DataSet;
                }
                else
                {
                    reportData = null;
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка получения данных отчета", ex);
                reportData = null;
            }
        }

        private void getDataCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The checks run in order: no DataSet or no tables, then no rows in data, then no rows
            // in c_nastr. Each of these ends the chain with its own message.
            fmProgress.Close();
            if (reportData == null || reportData.Tables.Count == 0)
            {
                MessageBox.Show("Ошибка при получении данных от сервиса", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else if (reportData.Tables["data"].Rows.Count == 0)
            {
                MessageBox.Show("Нет данных для печати", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }
            else if (reportData.Tables["c_nastr"].Rows.Count == 0)
            {
                MessageBox.Show("Не удалось получить настройки отчета", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else
            {
                Object md = "";
                // If several trimmed nastr values equal templName, the last row wins. md stays an
                // empty string when none matches.
                foreach (DataRow row in reportData.Tables["c_nastr"].Rows)
                {
                    if (row["nastr"].ToString().Trim() == "templName") md = row["value"];
                }
                // Only a database null in the value column stops here. A missing templName row
                // passes, because md is then an empty string, not DBNull.
                if (md == DBNull.Value)
                {
                    MessageBox.Show("Не удалось получить имя шаблона для печати", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                    // Guid columns are stripped from the first table. The index advances only when
                    // a column is kept, because a removal shifts the next column into the same
                    // slot. For Guid, Text, Guid the loop removes index 0, keeps Text, then
                    // removes the new index 1.
                    for (int i = 0; i < reportData.Tables[0].Columns.Count; )
                    {
                        if (reportData.Tables[0].Columns[i].DataType == Type.GetType("System.Guid"))
                        {
                            reportData.Tables[0].Columns.Remove(reportData.Tables[0].Columns[i]);
                        }
                        else i++;
                    }
                    // The earlier progress form is already closed, so a new one is shown for the
                    // DBF stage.
                    bwGenDBF.RunWorkerAsync();
                    fmProgress = new FormMessage("Пожалуйста подождите...", "Идет выгрузка данных в формат ДБФ");
                    fmProgress.Show();
            }
        }

        private void bwGenDBF_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            fmProgress.Close();
            // bwGenDBF_DoWork sets e.Result to false on each path where it stops and leaves it
            // null on paths that reach the end, so null is the go-ahead for Excel.
            if (e.Result == null) //получили добро для разворачивания
            {
                    bwCallExcl.RunWorkerAsync();
                    fmProgress = new FormMessage("Пожалуйста подождите...", "Запускается генератор отчета в Excel");
                    fmProgress.Show();
            }
            else//запрет
            {
                showErrNastr();
            }
        }

        private void bwCallExcl_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            fmProgress.Close();
        }

        /// <summary>
        /// dllError is set only by the InvalidOperationException handler in bwGenDBF_DoWork, and
        /// nothing in this class clears it, so it stays set for later runs of this instance.
        /// </summary>
        private void showErrNastr()
        {
            if (dllError == true)
            {
                MessageBox.Show("Неверно зарегистрирована dll печати", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                MessageBox.Show("Ошибка в полученных настройках отчета", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ClientLogger.Error("Ошибка в полученных настройках отчета");
            }
        }

        private void bwCallExcl_DoWork(object sender, DoWorkEventArgs e)
        {
            // The wrapper takes repmaker_h.xls from the template path set in bwGenDBF_DoWork and
            // v_report.ini from the DBF path written there, so it depends on that stage having run
            // first.
            ExcelWrapper ex = new ExcelWrapper(ExportDBF.pathTempl + @"\repmaker_h.xls", ExportDBF.pathDbf + @"\v_report.ini");
        }

        private void bwGenDBF_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // At least two c_nastr rows are required. The template name comes from column 1 of
                // the last row, not from the templName row checked in getDataCompleted.
                if (reportData != null && reportData.Tables["c_nastr"] != null && reportData.Tables["c_nastr"].Rows.Count > 1)
                {

                    String nameOfTemplatefile = reportData.Tables["c_nastr"].Rows[reportData.Tables["c_nastr"].Rows.Count - 1][1].ToString();
                    // A name that resolves outside the report folder, for example through ..
                    // segments, is rejected before it is used in any local path or download.
                    if (!isInsideFolder(Mapper.RepPath(), nameOfTemplatefile))
                    {
                        ClientLogger.Error(String.Format("Недопустимое имя шаблона: {0}", nameOfTemplatefile));
                        e.Result = false;
                        return;
                    }
                    // Tables whose names start with data go into the export data set, and all
                    // others, such as c_nastr, go into its parameter set.
                    DataSet dataForAP = this.splitReportData(1, reportData);
                    
                    // поддержка старого репортюзера
                    if (dataForAP.Tables["data1"] == null && fnr.groupTable1!=null)
                    {
                        // The copy is renamed through index 1, which is the table just added only
                        // when dataForAP held exactly one table before, e.g. just data.
                        dataForAP.Tables.Add(fnr.groupTable1.Copy());
                        dataForAP.Tables[1].TableName = "data1";    
                    }
                    
                    DataSet paramsForAP = this.splitReportData(2, reportData);
                    ExportDBF expAP = new ExportDBF("", "", "", dataForAP, paramsForAP, "");
                    ClientLogger.Warn("Выгрузка ДБФ");
                    expAP.export();
                    // pathTempl is set after export and before generateIni, and the later Excel
                    // step reads it as well.
                    ExportDBF.pathTempl = Mapper.RepPath();
                    expAP.generateIni(nameOfTemplatefile, ExportDBF.pathTempl, ExportDBF.pathDbf);
                    
                    // The service is needed only for the downloads below, but failing to get it
                    // stops the stage before any of them.
                    ServerGetResult res = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
                    if (!res.Success)
                    {
                        e.Result = false;
                       
                        return;
                    }

                    //проверяем наличие шаблона
                    if (!File.Exists(Mapper.RepPath() + "\\" + nameOfTemplatefile))
                    {
                        ServerResult srv = res.Service.PrepareTemplate(nameOfTemplatefile);
                        if (srv.Success)
                        {
                            String localTemplPath = Mapper.RepPath() + "\\" + nameOfTemplatefile + ".zip";
                            String remoteTemplPath = res.Service.Url.Substring(0, res.Service.Url.LastIndexOf("/")) + "/TEMP/OUT/" + nameOfTemplatefile + ".zip";
                            // A download or unpack failure is shown and logged but does not set
                            // e.Result, so the chain still continues to Excel.
                            try
                            {
                                WebClient wc = new WebClient();
                                wc.DownloadFile(remoteTemplPath, localTemplPath);
                                KSZipHandler.UnZip(localTemplPath, Mapper.RepPath() + "\\" + nameOfTemplatefile);
                                File.Delete(localTemplPath);
                            }
                            catch (Exception ex)
                            {
                                String message = String.Format("Ошибка при загрузке шаблона. Локальный путь:{0}.URL:{1}", localTemplPath, remoteTemplPath);
                                MessageBox.Show("Ошибка при загрузке шаблона. " + srv.UserMessage, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                ClientLogger.Error(String.Format("{0} {1}", message, srv.LogMessage), ex);
                            }
                            
                        }
                        else
                        {
                            MessageBox.Show("Ошибка при архивации шаблона на сервере", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            ClientLogger.Error(String.Format("Ошибка при архивации шаблона({0}) на сервере", nameOfTemplatefile));
                        }
                    }

                    // проверяем наличие МСТЕРа
                    if (!Directory.Exists(Mapper.RepPath() + "\\MODULES")) Directory.CreateDirectory(Mapper.RepPath() + "\\MODULES");
                    // The modules folder, created if absent, counts as empty when it holds no
                    // files directly in it. The server's modules.zip is then extracted into it,
                    // keeping empty directories.
                    DirectoryInfo modul_dir = new DirectoryInfo(Mapper.RepPath() + "\\MODULES");
                    if (modul_dir.GetFiles().Length==0)
                    {
                        ServerResult srv = res.Service.PrepareModules();
                        if (srv.Success)
                        {
                            String localTemplPath = Mapper.RepPath() + "\\modules.zip";
                            String remoteTemplPath = res.Service.Url.Substring(0, res.Service.Url.LastIndexOf("/")) + "/TEMP/OUT/modules.zip";
                            try
                            {
                                WebClient wc = new WebClient();
                                wc.DownloadFile(remoteTemplPath, localTemplPath);
                                FastZip FZ = new FastZip();
                                FZ.CreateEmptyDirectories = true;
                                FZ.ExtractZip(localTemplPath, Mapper.RepPath() + "\\MODULES\\", "");
                                File.Delete(localTemplPath);
                            }
                            catch (Exception ex)
                            {
                                String message = String.Format("Ошибка при загрузке шаблона. Локальный путь:{0}.URL:{1}", localTemplPath, remoteTemplPath);
                                MessageBox.Show("Ошибка при загрузке шаблона", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                ClientLogger.Error(message, ex);
                            }

                        }
                        else
                        {
                            MessageBox.Show("Ошибка при архивации шаблона на сервере. " + srv.UserMessage, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            ClientLogger.Error(String.Format("Ошибка при архивации шаблона({0}) на сервере. {1}", nameOfTemplatefile, srv.LogMessage));
                        }
                    }

                    // repmaker_h.xls, which bwCallExcl_DoWork opens, is fetched the same way as
                    // the template when it is not in the report folder.
                    String nameOfDLL = "repmaker_h.xls";
                    if (!File.Exists(Mapper.RepPath() + "\\" + nameOfDLL))
                    {
                        ServerResult srv = res.Service.PrepareTemplate(nameOfDLL);
                        if (srv.Success)
                        {
                            String localTemplPath = Mapper.RepPath() + "\\" + nameOfDLL + ".zip";
                            String remoteTemplPath = res.Service.Url.Substring(0, res.Service.Url.LastIndexOf("/")) + "/TEMP/OUT/" + nameOfDLL + ".zip";
                            try
                            {
                                WebClient wc = new WebClient();
                                wc.DownloadFile(remoteTemplPath, localTemplPath);
                                KSZipHandler.UnZip(localTemplPath, Mapper.RepPath() + "\\" + nameOfDLL);
                                File.Delete(localTemplPath);
                            }
                            catch (Exception ex)
                            {
                                String message = String.Format("Ошибка при загрузке шаблона. Локальный путь:{0}.URL:{1}", localTemplPath, remoteTemplPath);
                                MessageBox.Show("Ошибка при загрузке шаблона", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                ClientLogger.Error(message, ex);
                            }
                        }
                        else
                        {
                            MessageBox.Show("Ошибка при архивации шаблона на сервере. " + srv.UserMessage, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            ClientLogger.Error(String.Format("Ошибка при архивации шаблона({0}) на сервере. " + srv.LogMessage, nameOfDLL));
                        }
                    }
                }
                else
                {
                    e.Result = false;
                }
            }
            catch (InvalidOperationException ex)
            {
                // An InvalidOperationException anywhere in this stage sets dllError, which
                // showErrNastr uses to choose the DLL registration message.
                ClientLogger.Error("Ошибка при печати документа. Незарегистрированна dll", ex);
                this.dllError = true;

                e.Result = false;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка при печати документа", ex);
                e.Result = false;
            }
        }

        #endregion

        /// <summary>
        /// Проверяет, что файл с указанным именем находится внутри папки
        /// </summary>
        private static bool isInsideFolder(String baseFolder, String name)
        {
            // An empty base folder means the current directory. Trailing separators are trimmed
            // and exactly one is added back, so a sibling folder sharing the prefix cannot match.
            // For example, base C:\Reps accepts a.xls but rejects ..\Reps2\a.xls; the comparison
            // is ordinal and ignores case.
            String basePath = Path.GetFullPath(String.IsNullOrEmpty(baseFolder) ? "." : baseFolder).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            String fullPath = Path.GetFullPath(basePath + name);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// функция которая делит сформированный дата сет на 2 (params и data)
        /// </summary>
        /// <param name="mode">при mode=1 разделение идет на основную дату и ап</param>
        /// <param name="mode">при mode=2 разделение идет на  ап и настройки</param>
        /// <param name="data">это весь дата сет после getData</param>
        /// <returns></returns>
        private DataSet splitReportData(int mode, DataSet data)
        {
            // Any mode other than 1 takes the complement, so modes 1 and 2 together split every
            // table. Tables are copied, leaving data unchanged. The test is a case-insensitive
            // prefix, so DATA2 and database both count as data tables.
            DataSet result = new DataSet();
            foreach (DataTable dt in data.Tables)
            {
                if (mode == 1)
                {
                    if (dt.TableName.ToLower().StartsWith("data"))
                    {
                        result.Tables.Add(dt.Copy());
                    }
                }
                else
                {
                    if (!dt.TableName.ToLower().StartsWith("data"))
                    {
                        result.Tables.Add(dt.Copy());
                    }
                }
            }
            return result;
        }

        #region Обработчики событий



        #endregion
    }


}

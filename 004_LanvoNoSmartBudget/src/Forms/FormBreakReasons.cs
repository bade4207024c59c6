/*
 * Dialog that lists rejection reasons for the documents whose links it receives. On Load it starts
 * a BackgroundWorker, which runs LoadReasons through FunctionCallLayer and SettingsManager. The
 * web-service route fetches a packed DataSet. When the worker completes, each reason text is split
 * at '(' into a reason column and a "who and when" column of the bound grid. The status bar shows
 * progress while IsBusy reports the worker as running. Window bounds are loaded in the constructor
 * and saved on closing.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using LanvoNo.SmartBudget.KSCommon;
using KSCommon.Services;

namespace LanvoNo.SmartBudget.Forms
{
    /// <summary>
    /// Окно с причинами забраковки документов
    /// </summary>
    public class FormBreakReasons : Classes.BoundsStorableForm
    {
        #region Visible Controls
        private UltraGrid reasonGrid;
        private Infragistics.Win.UltraWinStatusBar.UltraStatusBar statusBar;
        private System.ComponentModel.BackgroundWorker bwGetReasons;
        private System.Data.DataSet reasonDataSet;
        private System.Data.DataTable dataTable1;
        private System.Data.DataColumn dataColumn1;
        private System.Data.DataColumn dataColumn2;
        private System.Data.DataColumn dataColumn3;
        private Infragistics.Win.Misc.UltraButton okButton;
        #endregion Visible Controls

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Sent unchanged to GetBreakReasons. The form does not copy it.
        /// </summary>
        private string[] m_docLinks = null;


        /// <summary>
        /// Built in the constructor with IsBusy as a callback, so it can poll the worker's state.
        /// </summary>
        private StatusBarManager m_statusmanager;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new UltraGridBand("reasonTable", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn colDocNumber = new UltraGridColumn("docNum");
            Infragistics.Win.UltraWinGrid.UltraGridColumn colReason = new UltraGridColumn("reason");
            Infragistics.Win.UltraWinGrid.UltraGridColumn colWhoDate = new UltraGridColumn("whoDate");
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel sp1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel sp2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel sp3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBreakReasons));
            this.reasonGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.reasonDataSet = new System.Data.DataSet();
            this.dataTable1 = new System.Data.DataTable();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.dataColumn3 = new System.Data.DataColumn();
            this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            this.bwGetReasons = new System.ComponentModel.BackgroundWorker();
            this.okButton = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.reasonGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reasonDataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTable1)).BeginInit();
            this.SuspendLayout();
            // 
            // reasonGrid
            // 
            this.reasonGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.reasonGrid.DataSource = this.reasonDataSet;
            this.reasonGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            colDocNumber.Header.VisiblePosition = 0;
            colDocNumber.Width = 82;
            colReason.Header.VisiblePosition = 1;
            colReason.Width = 219;
            colWhoDate.Header.VisiblePosition = 2;
            colWhoDate.Width = 246;
            ultraGridBand1.Columns.AddRange(new object[] {
            colDocNumber,
            colReason,
            colWhoDate});
            this.reasonGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.reasonGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.reasonGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.reasonGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.reasonGrid.Location = new System.Drawing.Point(12, 10);
            this.reasonGrid.Name = "reasonGrid";
            this.reasonGrid.Size = new System.Drawing.Size(568, 207);
            this.reasonGrid.TabIndex = 2;
            // 
            // reasonDataSet
            // 
            this.reasonDataSet.DataSetName = "NewDataSet";
            this.reasonDataSet.Tables.AddRange(new System.Data.DataTable[] {
            this.dataTable1});
            // 
            // dataTable1
            // 
            this.dataTable1.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn1,
            this.dataColumn2,
            this.dataColumn3});
            this.dataTable1.TableName = "reasonTable";
            // 
            // dataColumn1
            // 
            this.dataColumn1.Caption = "Номер документа";
            this.dataColumn1.ColumnName = "docNum";
            // 
            // dataColumn2
            // 
            this.dataColumn2.Caption = "Причина забраковки";
            this.dataColumn2.ColumnName = "reason";
            // 
            // dataColumn3
            // 
            this.dataColumn3.Caption = "Кем и когда";
            this.dataColumn3.ColumnName = "whoDate";
            // 
            // statusBar
            // 
            this.statusBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.statusBar.Dock = System.Windows.Forms.DockStyle.None;
            this.statusBar.Location = new System.Drawing.Point(0, 251);
            this.statusBar.Name = "statusBar";
            sp1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
            sp1.WrapText = Infragistics.Win.DefaultableBoolean.False;
            sp2.ProgressBarInfo.Label = "Кэширование";
            sp2.ProgressBarInfo.Maximum = 500;
            sp2.ProgressBarInfo.Value = 50;
            sp2.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.ProgressBar;
            sp2.Width = 300;
            sp3.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
            sp3.ToolTipText = "Расчетный период";
            sp3.WrapText = Infragistics.Win.DefaultableBoolean.False;
            this.statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            sp1,
            sp2,
            sp3});
            this.statusBar.Size = new System.Drawing.Size(592, 23);
            this.statusBar.TabIndex = 9;
            this.statusBar.Text = "ultraStatusBar1";
            this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2007;
            this.bwGetReasons.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwGetReasons_DoWork);
            this.bwGetReasons.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwGetReasons_RunWorkerCompleted);
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(503, 223);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(77, 23);
            this.okButton.TabIndex = 27;
            this.okButton.Tag = "";
            this.okButton.Text = "&ОК";
            // 
            // FormBreakReasons
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(592, 276);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.reasonGrid);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(600, 300);
            this.Name = "FormBreakReasons";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Просмотр причин забраковки документов";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormBreakReasons_FormClosing);
            this.Load += new System.EventHandler(this.FormBreakReasons_Load);
            ((System.ComponentModel.ISupportInitialize)(this.reasonGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reasonDataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTable1)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Конструктор формы
        /// </summary>
        /// <param name="links">Коды забракованных документов</param>
        public FormBreakReasons(string[] links)
        {
            ClientLogger.Debug("Создание экземпляра формы причин браковок");
            InitializeComponent();

            LoadBounds();

            m_docLinks = links;
            // Needs statusBar to exist, so it must come after InitializeComponent.
            m_statusmanager = new StatusBarManager(statusBar, IsBusy);
        }
        /// <summary>
        /// Запуск загрузки причин забраковки при открытии формы
        /// </summary>
        void FormBreakReasons_Load(object sender, EventArgs e)
        {
            ClientLogger.Info("Открытие формы причин забраковки");

            // DoWork runs on a worker thread. RunWorkerCompleted fills the grid back on the UI
            // thread.
            bwGetReasons.RunWorkerAsync();
            m_statusmanager.StartProgress(Forms.Properties.Resources.ProgressBreakReasons, false);
        }

        private ServerResult LoadReasonsDirect()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        private ServerResult LoadReasonsByWebService()
        {
            ClientLogger.Debug("Получение списка браковок через Web-сервис");

            try
            {
                // The same connection string is used to get the service and is also passed to it.
                SettingsManagerParams smp = Classes.DocumentSettingsCommon.CreateSettingsManagerParams();

                // Получим сервис
                ServerGetResult result = ServiceWrapper.GetService(smp.connectionString);
                // A failed service lookup is returned as-is, and DoWork hands it on to the
                // completion handler.
                if (!result.Success) return result;

                // Запросим причины забраковки
                ServerQueryResult gr = result.Service.GetBreakReasons(smp.connectionString, m_docLinks);
                if (gr.Success)
                    gr.Data = KSCommon.Utils.UnPackData<System.Data.DataSet>(gr.Data as byte[]);
                else
                    ClientLogger.Error(string.Format("Ошибка на сервисе при получении списка браковок. {0}",
                        gr.LogMessage));
                return gr;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка получения списка браковок через Web-сервис", ex);
                // Exceptions become result objects, so nothing is thrown out of DoWork.
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }

        /// <summary>
        /// Получение списка браковок
        /// </summary>
        public ServerResult LoadReasons()
        {
            ClientLogger.Debug("Получение списка браковок");

            try
            {
                // Набор вызовов
                Classes.FunctionCallLayer macl = new Classes.FunctionCallLayer(
                    LoadReasonsDirect,
                    LoadReasonsByWebService);

                return SettingsManager.LoadSettingsObject(macl);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка выбора значений браковок", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }

        #region Прогресс бар
        /// <summary>
        /// Проверка занятости фонового потока
        /// </summary>
        private bool IsBusy()
        {
            // Once the form is disposed this reports false, whatever state the worker is in.
            if (statusBar == null || statusBar.IsDisposed)
                return false;
            return bwGetReasons.IsBusy;
        }
        #endregion Прогресс бар

        /// <summary>
        /// Логика работы фонового потока
        /// </summary>
        private void bwGetReasons_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The result reaches RunWorkerCompleted through e.Result.
            e.Result = LoadReasons();
        }

        /// <summary>
        /// Выполняется после завершения фонового потока для заполнения грида
        /// </summary>
        private void bwGetReasons_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The as cast gives null if the result is not a ServerResult.
            ServerResult sr = e.Result as ServerResult;

            if (Utils.ShowErrMsg(sr, "Ошибка получения причин браковки. "))
                return;

            // Заполнение грида данными
            System.Data.DataSet ds = ((sr as ServerQueryResult).Data as System.Data.DataSet);
            try
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    // The bound table starts empty, so grid row i matches source row i.
                    reasonDataSet.Tables[0].Rows.Add();
                    string s = ds.Tables[0].Rows[i]["text"].ToString();
                    string[] sp;
                    // For example, "Bad code (user1)" gives "Bad code" and "user1)". The last
                    // character is then dropped, leaving "user1". If there is no '(', the third
                    // column stays empty.
                    sp = s.Split('(');
                    reasonGrid.Rows[i].Cells[0].Value = ds.Tables[0].Rows[i]["number"].ToString();
                    reasonGrid.Rows[i].Cells[1].Value = sp[0].Trim();
                    if (sp.Length > 1)
                        reasonGrid.Rows[i].Cells[2].Value = sp[1].Substring(0, (sp[1].Length - 1)).Trim();
                    // Writes the edited cell values through to the bound row.
                    reasonGrid.Rows[i].Update();
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged. Rows filled before the failure stay visible.
                ClientLogger.Error("Ошибка отображения причин браковки", ex);
            }
        }

        /// <summary>
        /// При закрытии окна
        /// </summary>
        private void FormBreakReasons_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saves the current bounds, which the next instance reads back in LoadBounds.
            SaveBounds();
            ClientLogger.Debug("Закрытие формы причин браковок");
        }
    }
}

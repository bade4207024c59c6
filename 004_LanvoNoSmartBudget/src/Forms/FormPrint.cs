/*
 * Shows an HTML document in an embedded web browser and lets the user print it or open page setup
 * from a toolbar. The constructor that takes document links makes Load start a background worker,
 * which asks the server service for a register report, unpacks the returned bytes into a string
 * and passes it to ShowHtml. The constructor that takes ready HTML shows that text directly. The
 * print tool stays disabled until ShowHtml succeeds. After each navigation the form resizes to fit
 * its content, capped by the main window. On closing it disposes the browser, detaches the
 * completion handler and saves its bounds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinEditors;
using System.ComponentModel;
using Infragistics.Win.UltraWinToolbars;

using LanvoNo.SmartBudget.Classes;

namespace LanvoNo.SmartBudget.Forms
{
    /// <summary>
    /// Форма печати реестра документов
    /// </summary>
    public class FormPrint : LanvoNo.SmartBudget.Classes.BaseMDIChildForm
    {
        private IContainer components;
        private Infragistics.Win.UltraWinStatusBar.UltraStatusBar statusBar;
        private WebBrowser webBrowser;
        /// <summary>
        /// Worker whose DoWork fetches the report off the UI thread and whose RunWorkerCompleted
        /// displays the result.
        /// </summary>
        private BackgroundWorker bwGetReport;
        /// <summary>
        /// Toolbar manager whose ToolClick events are routed by tool key to
        /// ultraToolbarsManager_ToolClick.
        /// </summary>
        private UltraToolbarsManager utm;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea Toolbars_Dock_Area_Bottom;

        /// <summary>
        /// Режимы работы с печатью
        /// </summary>
        private enum PrintMode
        {
            /// <summary>
            /// Печать реестра документов
            /// </summary>
            PrintReestr,
            /// <summary>
            /// Печать HTML-строки
            /// </summary>
            PrintHtml
        }

        /// <summary>
        /// Очистка используемых ресурсов
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код конструктора, сгенерированный компонентами

        /// <summary>
        /// Необходимый метод конструктора
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel statusParamWrap = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel statusParamProgress = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel statusParamRepPeriod = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinToolbars.UltraToolbar mainToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("mainToolbar");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool mainPrintTool = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("printTool");
            Infragistics.Win.UltraWinToolbars.ButtonTool exitTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("exitTool");
            Infragistics.Win.UltraWinToolbars.ButtonTool mainExitButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("exitTool");
            Infragistics.Win.Appearance mainExitAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool toolToolbarSettings = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("printTool");
            Infragistics.Win.Appearance printAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool printPageSettings = new Infragistics.Win.UltraWinToolbars.ButtonTool("pageSetupTool");
            Infragistics.Win.UltraWinToolbars.ButtonTool printInterPageSetupButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("pageSetupTool");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPrint));
            this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.bwGetReport = new System.ComponentModel.BackgroundWorker();
            this.utm = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this.Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.utm)).BeginInit();
            this.SuspendLayout();
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 436);
            this.statusBar.Name = "statusBar";
            statusParamWrap.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
            statusParamWrap.WrapText = Infragistics.Win.DefaultableBoolean.False;
            statusParamProgress.ProgressBarInfo.Label = "Кэширование";
            statusParamProgress.ProgressBarInfo.Maximum = 500;
            statusParamProgress.ProgressBarInfo.Value = 50;
            statusParamProgress.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.ProgressBar;
            statusParamProgress.Width = 300;
            statusParamRepPeriod.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
            statusParamRepPeriod.ToolTipText = "Расчетный период";
            statusParamRepPeriod.WrapText = Infragistics.Win.DefaultableBoolean.False;
            this.statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            statusParamWrap,
            statusParamProgress,
            statusParamRepPeriod});
            this.statusBar.Size = new System.Drawing.Size(493, 23);
            this.statusBar.TabIndex = 9;
            this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2007;
            // 
            // webBrowser
            // 
            this.webBrowser.AllowNavigation = false;
            this.webBrowser.AllowWebBrowserDrop = false;
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser.Location = new System.Drawing.Point(0, 23);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(493, 413);
            this.webBrowser.TabIndex = 10;
            this.webBrowser.WebBrowserShortcutsEnabled = false;
            this.webBrowser.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.webBrowser_Navigated);
            // 
            // bwGetReport
            // 
            this.bwGetReport.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwGetReport_DoWork);
            this.bwGetReport.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwGetReport_RunWorkerCompleted);
            // 
            // utm
            // 
            this.utm.DesignerFlags = 1;
            this.utm.DockWithinContainer = this;
            this.utm.LockToolbars = true;
            this.utm.ShowFullMenusDelay = 500;
            mainToolbar.DockedColumn = 0;
            mainToolbar.DockedRow = 0;
            mainToolbar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            mainToolbar.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            mainToolbar.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            mainToolbar.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            mainToolbar.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            mainToolbar.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            mainToolbar.Text = "mainToolbar";
            mainToolbar.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            mainPrintTool,
            exitTool});
            this.utm.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            mainToolbar});
            mainExitAppearance.Image = global::LanvoNo.SmartBudget.Forms.Properties.Resources.exit;
            mainExitButton.SharedProps.AppearancesSmall.Appearance = mainExitAppearance;
            mainExitButton.SharedProps.Caption = "Выход";
            toolToolbarSettings.DropDownArrowStyle = Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.Segmented;
            printAppearance.Image = global::LanvoNo.SmartBudget.Forms.Properties.Resources.Print;
            toolToolbarSettings.SharedProps.AppearancesSmall.Appearance = printAppearance;
            toolToolbarSettings.SharedProps.Caption = "Печать";
            toolToolbarSettings.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            printPageSettings});
            printInterPageSetupButton.SharedProps.Caption = "Параметры страницы";
            this.utm.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            mainExitButton,
            toolToolbarSettings,
            printInterPageSetupButton});
            this.utm.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ultraToolbarsManager_ToolClick);
            // 
            // Toolbars_Dock_Area_Left
            // 
            this.Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this.Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this.Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this.Toolbars_Dock_Area_Left.Name = "Toolbars_Dock_Area_Left";
            this.Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 413);
            this.Toolbars_Dock_Area_Left.ToolbarsManager = this.utm;
            // 
            // Toolbars_Dock_Area_Right
            // 
            this.Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this.Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this.Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(493, 23);
            this.Toolbars_Dock_Area_Right.Name = "Toolbars_Dock_Area_Right";
            this.Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 413);
            this.Toolbars_Dock_Area_Right.ToolbarsManager = this.utm;
            // 
            // Toolbars_Dock_Area_Top
            // 
            this.Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this.Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this.Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this.Toolbars_Dock_Area_Top.Name = "Toolbars_Dock_Area_Top";
            this.Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(493, 23);
            this.Toolbars_Dock_Area_Top.ToolbarsManager = this.utm;
            // 
            // Toolbars_Dock_Area_Bottom
            // 
            this.Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this.Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this.Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 436);
            this.Toolbars_Dock_Area_Bottom.Name = "Toolbars_Dock_Area_Bottom";
            this.Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(493, 0);
            this.Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utm;
            // 
            // FormPrint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(493, 459);
            this.Controls.Add(this.webBrowser);
            this.Controls.Add(this.Toolbars_Dock_Area_Left);
            this.Controls.Add(this.Toolbars_Dock_Area_Right);
            this.Controls.Add(this.Toolbars_Dock_Area_Top);
            this.Controls.Add(this.Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this.statusBar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(300, 200);
            this.Name = "FormPrint";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Печать реестра документов";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FormPrint_KeyPress);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormReestrPrint_FormClosing);
            this.Load += new System.EventHandler(this.FormReestrPrint_Load);
            ((System.ComponentModel.ISupportInitialize)(this.utm)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Строка с html-кодом для печати
        /// </summary>
        private string m_htmlCode = "";

        /// <summary>
        /// Set only by the constructors; it decides whether Load fetches a report or shows
        /// m_htmlCode.
        /// </summary>
        PrintMode m_mode;
        /// <summary>
        /// Passed unchanged to the server in register mode; stays null in HTML mode.
        /// </summary>
        string[] m_docLinks = null;

        /// <summary>
        /// Created only by the links constructor, so it is null in HTML mode, where Load never uses
        /// it.
        /// </summary>
        KSCommon.StatusBarManager m_statusmanager;

        /// <summary>
        /// Создать форму печати
        /// </summary>
        /// <param name="links">список ссылок</param>
        public FormPrint(string[] links)
        {
            InitializeComponent();

            base.LoadBounds();
            m_docLinks = links;
            m_mode = PrintMode.PrintReestr;

            // IsBusy is handed over as the check delegate, letting the manager ask whether the
            // report is still loading.
            m_statusmanager = new KSCommon.StatusBarManager(this.statusBar, new KSCommon.StatusBarManager.checkDelegate(IsBusy));
        }

        /// <summary>
        /// Создать форму печати
        /// </summary>
        /// <param name="text">код html страницы</param>
        public FormPrint(string text) : base(true)
        {
            InitializeComponent();

            // Clearing MdiParent makes this a standalone window, so webBrowser_Navigated falls
            // back to the form named FormMain for its size limits.
            this.MdiParent = null;
            base.LoadBounds();

            m_htmlCode = text;
            m_mode = PrintMode.PrintHtml;
            // HTML mode has no loading step, so the progress bar is hidden.
            this.statusBar.Visible = false;
        }

        private void FormReestrPrint_Load(object sender, EventArgs e)
        {
            // Printing is blocked until content is in the browser; only a successful ShowHtml
            // enables it again.
            utm.Tools["printTool"].SharedProps.Enabled = false;

            switch (m_mode)
            {
                case PrintMode.PrintReestr:
                    KSCommon.ClientLogger.Debug("Открытие формы реестра");
                    // The worker reads m_docLinks on its own thread; progress is shown until the
                    // status manager sees IsBusy return false.
                    bwGetReport.RunWorkerAsync();
                    m_statusmanager.StartProgress(Properties.Resources.ProgressPrintLoad, false);
                    break;
                case PrintMode.PrintHtml:
                    ShowHtml(m_htmlCode);
                    break;
            }
        }

        private bool IsBusy()
        {
            // Returns before touching the worker once the status bar is disposed, so a late check
            // after closing reports not busy.
            if (statusBar == null || statusBar.IsDisposed)
                return false;

            return bwGetReport.IsBusy;
        }
        #region Получение / Обновление реестра

        /// <summary>
        /// Асинхронный запуск обращения к серверу с целью получения реестра документов
        /// </summary>
        private void bwGetReport_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                KSCommon.ClientLogger.Debug("Получаем реестр через web-сервис");

                global::KSCommon.Services.ServerGetResult getService = global::KSCommon.Services.ServiceWrapper.GetService(KSCommon.SmartClientSettings.ConnectionString);

                // When no service could be obtained, the wrapper's own result becomes the Result,
                // so the completion handler reports its error.
                if (!getService.Success)
                {
                    e.Result = getService;
                    return;
                }

                global::KSCommon.Services.ServerResult res = getService.Service.CreateReestrReport(KSCommon.SmartClientSettings.ConnectionString, m_docLinks);

                if (res.Success)
                {
                    // A successful result is treated as a query result whose Data holds packed
                    // bytes. It is replaced in place with the unpacked string, which is what
                    // RunWorkerCompleted reads.
                    global::KSCommon.Services.ServerQueryResult tmpRet = res as global::KSCommon.Services.ServerQueryResult;
                    tmpRet.Data = KSCommon.Utils.UnPackData<string>(tmpRet.Data as byte[]);
                }
                else
                {
                   KSCommon.ClientLogger.Error(String.Format("Ошибка на сервисе при печати реестра платежных поручений. {0}", res.LogMessage));
                }

                e.Result = res;
            }
            catch (Exception ex)
            {
                KSCommon.ClientLogger.Error("Ошибка создания отчета реестра", ex);
                // Exceptions are turned into a result object instead of escaping, so the
                // completion handler treats them like any server failure and e.Error stays null.
                e.Result = global::KSCommon.Services.ServiceWrapper.GetResultObject(null, ex);
            }
        }

        /// <summary>
        /// Асинхронное возвращение реестра и вывод его на форму
        /// </summary>
        private void bwGetReport_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            global::KSCommon.Services.ServerResult getResult = e.Result as global::KSCommon.Services.ServerResult;


            // On a failed result nothing is displayed, and the print tool stays disabled.
            if (KSCommon.Utils.ShowErrMsg(getResult, "Ошибка получения документов в виде реестра. ")) return;


            KSCommon.ClientLogger.Debug("Выводим полученный отчет");

            ShowHtml((getResult as global::KSCommon.Services.ServerQueryResult).Data as string);
        }
        #endregion

        #region Отображение реестра

        /// <summary>
        /// Показать текст в формате Html на встроенном в форму WebBrowser
        /// </summary>
        private void ShowHtml(string html)
        {
            try
            {
                // Assigning DocumentText loads the page and raises Navigated, which then resizes
                // the form to the content.
                webBrowser.DocumentText = html;
                utm.Tools["printTool"].SharedProps.Enabled = true;
            }
            catch (Exception ex)
            {
                KSCommon.ClientLogger.Error("Ошибка инициализации webBrowser полученным значением", ex);
                MessageBox.Show("Ошибка просмотра документа", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ultraToolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // Keys match the tool keys created in InitializeComponent. "printTool" is the
            // segmented popup button, and "pageSetupTool" is the item in its dropdown.
            switch (e.Tool.Key)
            {
                case "printTool": // Печать
                    try
                    {
                        KSCommon.ClientLogger.Debug("Печатаем реестр документов");
                        webBrowser.ShowPrintDialog();
                    }
                    catch (Exception ex)
                    {
                        KSCommon.ClientLogger.Error("Ошибка печати документов в виде реестра", ex);
                        MessageBox.Show("Ошибка печати реестра", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    break;
                case "pageSetupTool": //Параметры страниц
                    try
                    {
                        KSCommon.ClientLogger.Debug("Настраиваем параметры страницы");
                        webBrowser.ShowPageSetupDialog();
                    }
                    catch (Exception ex)
                    {
                        KSCommon.ClientLogger.Error("Ошибка настройки параметров страницы", ex);
                        MessageBox.Show("Ошибка настройки параметров страницы", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    break;
                case "exitTool": // Выход из формы просмотра документа
                    Close();
                    break;

            }
        }

        #endregion

        private void webBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // Grows the form by the hidden part of the page. For example, a form width of 500 with
            // scroll width 900 and client width 480 gives 500 + 420 = 920.
            int width = this.Width + (webBrowser.Document.Body.ScrollRectangle.Width - webBrowser.Document.Body.ClientRectangle.Width);
            int height = this.Height + (webBrowser.Document.Body.ScrollRectangle.Height - webBrowser.Document.Body.ClientRectangle.Height);

            // An MDI child uses its parent as the limit; the standalone HTML form uses the open
            // form named FormMain.
            Form form = MdiParent;

            if (form == null)
                form = Application.OpenForms["FormMain"];

            int max_heigth = form.ClientSize.Height;

            if (form.Menu != null)
                max_heigth -= form.MainMenuStrip.Height;

            // Height is clamped. For example, a limit of 600 and a wanted height of 800 set the
            // form to the parent's full client height; otherwise the wanted height is used.
            if (height > max_heigth)
                this.Height = form.ClientRectangle.Height;
            else
                this.Height = height;

            // Width is clamped the same way against the parent's client width.
            if (width > form.ClientRectangle.Width)
                this.Width = form.ClientRectangle.Width;
            else
                this.Width = width;
        }

        private void FormReestrPrint_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The browser is disposed explicitly when the form closes, and the guard skips it if
            // it is already gone.
            if (webBrowser != null && !webBrowser.IsDisposed)
            {
                webBrowser.Dispose();
            }

            // Detaching the handler keeps a worker that is still running at close from calling
            // ShowHtml on the disposed browser.
            bwGetReport.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bwGetReport_RunWorkerCompleted);

            base.SaveBounds();
        }

        private void FormPrint_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyPreview is set in InitializeComponent, so Escape reaches the form even when the
            // browser has focus.
            if (e.KeyChar == (int)Keys.Escape)
            {
                Close();
            }
        }
    }
}

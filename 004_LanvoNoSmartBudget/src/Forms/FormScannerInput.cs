/*
 * Runs a payment-order scanner workflow. On load, a background worker loads the scanner library
 * while the status bar shows progress; the completion handler then enables the version and input
 * buttons and logs the result. Each input reads XML from the library, and CreateFromXml,
 * ParseDocument and SetByFieldNum turn it into an EdeData. EdeData.GetEdeStr renders that into
 * pipe-delimited text, which is written to a temporary windows-1251 file and opened in the FormEDE
 * dialog. Every outcome is appended to the read-only log box, and the library is closed whenever
 * the form closes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win.Misc;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinStatusBar;


namespace LanvoNo.SmartBudget.Forms
{
    /// <summary>
    /// Window bounds are restored on Load through LoadBounds and stored on FormClosing through
    /// SaveBounds, both inherited from BoundsStorableForm.
    /// </summary>
    public class FormScannerInput : BoundsStorableForm
    {
        /// <summary>
        /// Drives the progress panels of statusBar; it can only be built once InitializeComponent
        /// has created that control.
        /// </summary>
        private readonly StatusBarManager m_statusmanager;
        /// <summary>
        /// Owning list form; its DocList.Schema and the form itself are passed to every FormEDE
        /// opened from here.
        /// </summary>
        private readonly FormDocumentList m_listForm;
        private IContainer components;
        private UltraButton versionButton;
        private UltraButton inputButton;
        private UltraButton exitButton;
        private UltraTextEditor outputText;
        private UltraStatusBar statusBar;
        private OpenFileDialog openFileDialog;
        private UltraButton clearButton;
        private UltraLabel ultraLabel1;

        /// <summary>
        /// Text from GetEdeStr for the last document accepted; only this one previous scan is
        /// compared, so repeating an older document is not detected.
        /// </summary>
        private string m_lastScannedData = "";


        public FormScannerInput(FormDocumentList list)
        {
            // Must run before StatusBarManager is constructed, because statusBar is still null
            // until the designer code creates it.
            InitializeComponent();

            m_listForm = list;
            m_statusmanager = new StatusBarManager(statusBar, null);
        }

        #region Form Events
        private void FormScannerInput_Load(object sender, EventArgs e)
        {
            // Bounds are applied before the progress display starts, so the panel is shown in the
            // restored window.
            LoadBounds();

            m_statusmanager.StartProgress("Инициализация", false, false);
            m_statusmanager.ShowProgress = true;

            // The library loads off the UI thread; versionButton and inputButton stay disabled
            // until bwInitAps_RunWorkerCompleted enables them.
            Utils.StartToWork(bwInitAps_DoWork, bwInitAps_RunWorkerCompleted, null);
        }

        /// <summary>
        /// Событие фоновой обработки библиотеки.
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы поиска</param>
        private void bwInitAps_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The completion handler unboxes e.Result as long, so whatever is stored here has
                // to be a boxed long.
                e.Result = PaymentScanner.LoadLibrary();
            }
            catch (Exception exception)
            {
                // The library is not known to have failed until the handler runs, so failure
                // becomes a code instead of an exception: -2 for a missing file and -1 for any
                // other exception. Both are later passed to GetErrorMessage.
                e.Result = exception is System.IO.FileNotFoundException ? -2L : -1L;
            }
        }

        /// <summary>
        /// Событие окончания фоновой обработки библиотеки.
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы поиска</param>
        private void bwInitAps_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread, so controls can be touched directly.
            m_statusmanager.ShowProgress = false;

            // The buttons are enabled whether or not loading succeeded; a failed load shows up
            // only as the error line in the log.
            versionButton.Enabled = true;
            inputButton.Enabled = true;

            // Zero selects the plain status label and any other value selects the error label; in
            // both cases the text comes from GetErrorMessage, after narrowing the code to int.
            long err = (long)e.Result;
            string status = err == 0 ? "Инициализация" : "Ошибка инициализации";
            outputText.Text += string.Format("{0}: {1}\r\n", status,
                PaymentScanner.GetErrorMessage((int)err));
        }

        #endregion


        private void versionButton_Click(object sender, EventArgs e)
        {
            string version = null;
            // The version arrives through the ref argument, and a zero return means success; any
            // other code is turned into readable text.
            int err = PaymentScanner.GetLibVersion(ref version);
            if (err == 0)
            {
                version = string.Format("Версия: {0}", version);
            }
            else
            {
                version = string.Format("Ошибка получения версии: {0}",
                    PaymentScanner.GetErrorMessage(err));
            }
            outputText.Text += string.Format("{0}\r\n", version);
        }

        private void exitButton_Click(object sender, EventArgs e)
        {
            // Closing raises FormScannerInput_FormClosing, which unloads the library and saves
            // bounds.
            Close();
        }

        private void FormScannerInput_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Called on every close, whatever code the background load produced.
            PaymentScanner.CloseLibrary();

            SaveBounds();
        }

        #region Input Document
        /// <summary>
        /// Uses two separate try blocks. The first covers reading from the scanner library, the
        /// second covers parsing, building the file and the editor, so each kind of failure gets
        /// its own log and output message.
        /// </summary>
        private void inputButton_Click(object sender, EventArgs e)
        {
            string xmlData = null;
            try
            {
                // The XML comes back through the ref argument, and a non-zero code ends the input
                // after logging its text.
                int err = PaymentScanner.GetPaymentXMLData(ref xmlData);
                if (err != 0)
                {
                    outputText.Text += string.Format("Ошибка распознования текста: {0}\r\n",
                        PaymentScanner.GetErrorMessage(err));
                    return;
                }

                // A zero code with no XML is treated as an unreadable document rather than an
                // exception.
                if (xmlData.IsStringEmpty())
                {
                    ClientLogger.Warn("Отсутствуют данные для считывания");
                    outputText.Text +=
                        "Не удалось прочитать документ. Отсутствуют данные для считывания.\r\n";
                    return;
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка ввода документа", ex);

                outputText.Text += string.Format(
                    "Ошибка ввода документа. {0}\r\n", ex.Message);
                return;
            }

            try
            {
                // CreateFromXml throws on a wrong structure or unsupported type; those exceptions
                // land in the catch below.
                EdeData data = CreateFromXml(xmlData);
                if (data == null)
                {
                    ClientLogger.Error(string.Format("Ошибка разбора данных документа [[ {0} ]]", data));
                    return;
                }

                string str = string.Format("Данные документа №{0} от {1} считаны.",
                    data.Number, data.Date);
                ClientLogger.Debug(str);

                outputText.Text += string.Format("{0}\r\n", str);

                // GetEdeStr also runs PrepareData, which fills the personal account and
                // expense-structure columns from the payment purpose.
                string userStr = data.GetEdeStr();
                // The confirmation appears only when the new text is non-empty and equal to the
                // previous scan, for example the same order scanned twice in a row. Answering
                // anything but Yes returns before the stored value is replaced.
                if (!userStr.IsStringEmpty() && m_lastScannedData == userStr &&
                    MessageBox.Show("Этот документ уже был отсканирован.\r\n Вы действительно хотите продолжить?",
                    "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }
                // Stored before the editor opens, so the next identical scan asks again even if
                // the editor was cancelled.
                m_lastScannedData = userStr;

                // The file is written as a new temporary file with the PPA extension, and the
                // editor opens it by path. It is written in windows-1251, the code page the parsers read.
                string tempFileName = Path.GetTempFileName();
                // Only the extension of the path changes, and OpenWrite then creates the file at
                // the PPA path.
                tempFileName = Path.ChangeExtension(tempFileName, "PPA");
                Stream fileStream = File.OpenWrite(tempFileName);
                byte[] byteData = Encoding.GetEncoding("windows-1251").GetBytes(userStr);
                fileStream.Write(byteData, 0, byteData.Length);
                fileStream.Close();

                // The dialog is modal, so the temporary file is still in place while the editor
                // reads it.
                FormEDE fede = new FormEDE(tempFileName, m_listForm.DocList.Schema, m_listForm, true);
                fede.ShowDialog();

                // Reached only after the editor has closed. An exception in the steps above jumps
                // to the catch, and this line is skipped.
                File.Delete(tempFileName);
            }
            catch(Exception ex)
            {
                ClientLogger.Error("Ошибка создания документа", ex);

                outputText.Text += string.Format(
                    "Ошибка создания документа. {0}\r\n", ex.Message);
            }
        }

        /// <summary>
        /// Each child element whose name starts with "f" is a field, and the rest of its name is
        /// the field number: for example "f5" goes to SetByFieldNum as field 5. A field carrying an
        /// ErrStr attribute aborts the whole document, quoting its Desc attribute. Other elements
        /// are ignored. A non-numeric suffix makes int.Parse throw, and that reaches the second
        /// catch in inputButton_Click.
        /// </summary>
        private static EdeData ParseDocument(XmlNode rootNode)
        {
            EdeData data = new EdeData();
            foreach (XmlNode node in rootNode.ChildNodes)
            {
                if (node.Name.StartsWith("f"))
                {
                    XmlAttribute errStrAttr = node.Attributes["ErrStr"];
                    if (errStrAttr != null)
                    {
                        throw new ArgumentException(string.Format("Ошибка в поле [{0}], {1}",
                            node.Attributes["Desc"].Value,
                            errStrAttr.Value));
                    }

                    string fieldNumStr = node.Name.Substring(1);
                    SetByFieldNum(data, int.Parse(fieldNumStr), node.InnerText);
                }
            }
            return data;
        }

        /// <summary>
        /// Accepts only a non-empty string whose last top-level node is a Doc element (name
        /// compared case-insensitively) with a DocId attribute equal to 1. Every other input throws
        /// before any field is read.
        /// </summary>
        private static EdeData CreateFromXml(string xmlData)
        {
            if (xmlData.IsStringEmpty())
            {
                // Empty input is rejected before LoadXml is called.
                throw new ArgumentNullException("");
            }
            XmlDocument document = new XmlDocument();
            document.LoadXml(xmlData);
            // LastChild is the root element as long as nothing follows it; an XML declaration
            // placed before the root does not matter.
            if (document.LastChild == null ||
                !document.LastChild.Name.Equals("Doc", StringComparison.InvariantCultureIgnoreCase) ||
                document.LastChild.Attributes["DocId"] == null)
            {
                throw new ArgumentException("Неверная структура документа");
            }

            int docId;
            if (!int.TryParse(document.LastChild.Attributes["DocId"].Value, out docId) ||
                docId != 1) // Только платежные поручения
            {
                throw new ArgumentException("Документы данного типа не поддерживаются");
            }

            return ParseDocument(document.LastChild);
        }

        /// <summary>
        /// Copies one scanned field into EdeData by its number. Numbers outside 1 to 35 match no
        /// case and are silently dropped, and later duplicates of a number overwrite earlier ones.
        /// </summary>
        private static void SetByFieldNum(EdeData data, int fieldNum, string value)
        {
            switch (fieldNum)
            {
                case 1: // Поле 1. Номер документа
                    data.Number = value;
                    break;
                case 2: // Поле 2. Дата документа
                    data.Date = value;
                    break;
                case 3: // Поле 3. ВИД ПЛАТЕЖА
                    // The text is lowercased and trimmed before matching, so case and surrounding
                    // spaces do not matter; any unknown wording maps to "0", the same as the empty
                    // choice.
                    switch (value.ToLower().Trim())
                    {
                        case "пусто":
                            data.CpayType = "0";
                            break;
                        case "почтой":
                            data.CpayType = "1";
                            break;
                        case "телеграфом":
                            data.CpayType = "2";
                            break;
                        case "электронно":
                            data.CpayType = "3";
                            break;
                        case "срочно":
                            data.CpayType = "4";
                            break;
                        default:
                            data.CpayType = "0";
                            break;
                    }
                    break;
                case 4: // Поле 4. ОКУД
                    data.Okud = value;
                    break;
                case 5: // Поле 5. С у м м а
                    {
                        // Converts rubles to kopecks with a ".00" tail. For "1234,5": the comma
                        // becomes a dot, giving "1234.5" with pos 4. The fraction has one digit,
                        // so one zero is added ("1234.50"), then "00" ("1234.5000"). The dot is
                        // removed ("12345000") and reinserted two places after pos, giving
                        // "123450.00". "1234.56" becomes "123456.00", and "1." becomes "100.00".
                        data.Summa = value;
                        data.Summa = data.Summa.Replace(',', '.').Trim();
                        int pos = data.Summa.IndexOf('.');
                        if (pos >= 0)
                        {
                            if (data.Summa.Length - pos < 3)
                            {
                                data.Summa += new string('0', 3 - (data.Summa.Length - pos));
                            }
                            data.Summa += "00"; // Сумма в копейках
                            data.Summa = data.Summa.Remove(pos, 1);
                            data.Summa = data.Summa.Insert(pos + 2, ".");
                        }
                        else
                        {
                            // Without a decimal separator the value is whole rubles, so "1234"
                            // becomes "123400.00".
                            data.Summa += "00.00";
                        }
                    }
                    break;
                case 6: // Поле 6. С у м м а,  п р о п и с ь ю
                    data.SummaStr = value;
                    break;
                case 7: // Поле 7. ИНН плательщика
                    data.InnPayer = value;
                    break;
                case 8: // Поле 8. КПП плательщика
                    data.KppPayer = value;
                    break;
                case 9: // Поле 9. Плательщик
                    data.PayerName = value;
                    break;
                case 10: // Поле 10. Расчетный счет
                    data.AccountPayerRS = value;
                    break;
                case 11: // Поле 11. Банк плательщика
                    data.BankNamePayer = value;
                    break;
                case 12: // Поле 12. БИК банка плательщика
                    data.BankBicPayer = value;
                    break;
                case 13: // Поле 13. Кор.счет банка плательщика
                    data.BankAccPayer = value;
                    break;
                case 14: // Поле 14. ИНН получателя
                    data.InnReciever = value;
                    break;
                case 15: // Поле 15. КПП получателя
                    data.KppReciever = value;
                    break;
                case 16: // Поле 16. Получатель
                    data.RecieverName = value;
                    break;
                case 17: // Поле 17. Расчетный счет
                    data.AccountReciever = value;
                    break;
                case 18: // Поле 18. Банк получателя
                    data.BankNameReciever = value;
                    break;
                case 19: // Поле 19. БИК банка получателя
                    data.BankBicReciever = value;
                    break;
                case 20: // Поле 20. Кор.счет банка получателя
                    data.BankAccReciever = value;
                    break;
                case 21: // Поле 21. ВИД ОПЕРАЦИИ
                    data.OpTypeCode = value;
                    break;
                case 22: // Поле 22. ВИД ПЛАТЕЖА
                    data.PaymentDestinationCode = value;
                    break;
                case 23: // Поле 23. СТАТУС
                    data.Code = value;
                    break;
                case 24: // Поле 24. СРОК ПЛАТЕЖА
                    data.PaymentDeadline = value;
                    break;
                case 25: // Поле 25. ОЧЕРЕДНОСТЬ ПЛАТЕЖА
                    data.PaymentOrder = value;
                    break;
                case 26: // Поле 26. Зарезервировано для поля 'Резерв 4'	
                    data.ReservedField = value;
                    break;
                case 27: // Поле 27. НАЗНАЧЕНИЕ ПЛАТЕЖА
                    data.PaymentDestination = value;
                    break;
                case 28: // Поле 28. Контрольное числовое значение
                    data.Status = value;
                    break;
                case 29: // Поле 29. Код бюджетной классификации
                    data.Kbk = value;
                    break;
                case 30: // Поле 30. Общероссийский классификатор территорий
                    data.OkatoCode = value;
                    break;
                case 31: // Поле 31. Реквизиты документа - основания  платежа
                    data.IndexPaymentBasis = value;
                    break;
                case 32: // Поле 32. Вид налогового платежа
                    data.IndexTax = value;
                    break;
                case 33: // Поле 33. Период, за который уплачен платеж
                    data.IndexNumber = value;
                    break;
                case 34: // Поле 34. Тип платежа
                    data.IndexDate = value;
                    break;
                case 35: // Поле 35. Тип целевых средств
                    data.IndexPaymentType = value;
                    break;
            }
        }
        #endregion

        private void clearButton_Click(object sender, EventArgs e)
        {
            // Clearing fires TextChanged, which disables the clear button again.
            outputText.Clear();
        }

        private void outputText_TextChanged(object sender, EventArgs e)
        {
            // The clear button stays disabled until the log holds more than one character;
            // outputText is read-only, so only code changes it.
            clearButton.Enabled = outputText.Text.Length > 1;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Releases designer components before the base form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and wires Load, FormClosing, the button clicks and TextChanged.
        /// versionButton, inputButton and clearButton start disabled; the load completion handler
        /// and outputText_TextChanged enable them. The three status panels built here are the ones
        /// m_statusmanager drives.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusProgressLabel = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusProgress = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusDate = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormScannerInput));
            this.versionButton = new Infragistics.Win.Misc.UltraButton();
            this.inputButton = new Infragistics.Win.Misc.UltraButton();
            this.exitButton = new Infragistics.Win.Misc.UltraButton();
            this.outputText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.clearButton = new Infragistics.Win.Misc.UltraButton();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.outputText)).BeginInit();
            this.SuspendLayout();
            // 
            // versionButton
            // 
            this.versionButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.versionButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
            this.versionButton.Enabled = false;
            this.versionButton.Location = new System.Drawing.Point(329, 63);
            this.versionButton.Name = "versionButton";
            this.versionButton.Size = new System.Drawing.Size(103, 23);
            this.versionButton.TabIndex = 1;
            this.versionButton.Text = "Версия";
            this.versionButton.Click += new System.EventHandler(this.versionButton_Click);
            // 
            // inputButton
            // 
            this.inputButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.inputButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
            this.inputButton.Enabled = false;
            this.inputButton.Location = new System.Drawing.Point(329, 34);
            this.inputButton.Name = "inputButton";
            this.inputButton.Size = new System.Drawing.Size(103, 23);
            this.inputButton.TabIndex = 0;
            this.inputButton.Text = "Прочитать ПП...";
            this.inputButton.Click += new System.EventHandler(this.inputButton_Click);
            // 
            // exitButton
            // 
            this.exitButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.exitButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
            this.exitButton.Location = new System.Drawing.Point(329, 121);
            this.exitButton.Name = "exitButton";
            this.exitButton.Size = new System.Drawing.Size(103, 23);
            this.exitButton.TabIndex = 3;
            this.exitButton.Text = "Выход";
            this.exitButton.Click += new System.EventHandler(this.exitButton_Click);
            // 
            // outputText
            // 
            this.outputText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.outputText.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Flat;
            this.outputText.Location = new System.Drawing.Point(12, 34);
            this.outputText.Multiline = true;
            this.outputText.Name = "outputText";
            this.outputText.ReadOnly = true;
            this.outputText.Scrollbars = System.Windows.Forms.ScrollBars.Both;
            this.outputText.Size = new System.Drawing.Size(311, 307);
            this.outputText.TabIndex = 4;
            this.outputText.TextChanged += new System.EventHandler(this.outputText_TextChanged);
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 347);
            this.statusBar.Name = "statusBar";
            ultraStatusProgressLabel.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
            ultraStatusProgressLabel.WrapText = Infragistics.Win.DefaultableBoolean.False;
            ultraStatusProgress.ProgressBarInfo.Label = "Кэширование";
            ultraStatusProgress.ProgressBarInfo.Maximum = 500;
            ultraStatusProgress.ProgressBarInfo.SegmentWidth = 1;
            ultraStatusProgress.ProgressBarInfo.Value = 50;
            ultraStatusProgress.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.ProgressBar;
            ultraStatusProgress.Width = 300;
            ultraStatusDate.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
            ultraStatusDate.ToolTipText = "Расчетный период";
            ultraStatusDate.WrapText = Infragistics.Win.DefaultableBoolean.False;
            this.statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            ultraStatusProgressLabel,
            ultraStatusProgress,
            ultraStatusDate});
            this.statusBar.Size = new System.Drawing.Size(437, 23);
            this.statusBar.TabIndex = 9;
            this.statusBar.Text = "ultraStatusBar1";
            this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.VisualStudio2005;
            // 
            // clearButton
            // 
            this.clearButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.clearButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
            this.clearButton.Enabled = false;
            this.clearButton.Location = new System.Drawing.Point(329, 92);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(103, 23);
            this.clearButton.TabIndex = 2;
            this.clearButton.Text = "Очистить";
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Location = new System.Drawing.Point(12, 17);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(252, 16);
            this.ultraLabel1.TabIndex = 5;
            this.ultraLabel1.Text = "Протокол работы";
            // 
            // FormScannerInput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(437, 370);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.clearButton);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.outputText);
            this.Controls.Add(this.exitButton);
            this.Controls.Add(this.inputButton);
            this.Controls.Add(this.versionButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(400, 240);
            this.Name = "FormScannerInput";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Ввод платежных поручений через АПС-Ридер";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormScannerInput_FormClosing);
            this.Load += new System.EventHandler(this.FormScannerInput_Load);
            ((System.ComponentModel.ISupportInitialize)(this.outputText)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

    /// <summary>
    /// Holds one scanned payment order as strings. Every field starts as "", so fields missing from
    /// the XML come out as empty slots in GetEdeStr and never as null. AccountPayerLS is never set
    /// by SetByFieldNum; only PrepareData fills it.
    /// </summary>
    public class EdeData
    {
        public string Number = "";
        public string Date = "";
        public string CpayType = "";
        public string Okud = "";
        public string Summa = "";
        public string SummaStr = "";
        public string InnPayer = "";
        public string KppPayer = "";
        public string PayerName = "";
        public string AccountPayerRS = "";
        public string AccountPayerLS = "";
        public string BankNamePayer = "";
        public string BankBicPayer = "";
        public string BankAccPayer = "";
        public string InnReciever = "";
        public string KppReciever = "";
        public string RecieverName = "";
        public string AccountReciever = "";
        public string BankNameReciever = "";
        public string BankBicReciever = "";
        public string BankAccReciever = "";
        public string OpTypeCode = "";
        public string PaymentDestinationCode = "";
        public string Code = "";
        public string PaymentDeadline = "";
        public string PaymentOrder = "";
        public string ReservedField = "";
        public string PaymentDestination = "";
        public string Status = "";
        public string Kbk = "";
        public string OkatoCode = "";
        public string IndexPaymentBasis = "";
        public string IndexTax = "";
        public string IndexNumber = "";
        public string IndexDate = "";
        public string IndexPaymentType = "";

        // Колонки таблицы "Ведомственная структура расходов федерального бюджета"
        private string m_version = "";
        /// <summary>
        /// The m_ columns below are filled only by PrepareData, from the text that comes before the
        /// first 11-digit number in PaymentDestination.
        /// </summary>
        private string m_vedom = "";
        private string m_podrazdel = "";
        private string m_centralStat = "";
        private string m_rashodType = "";
        private string m_econClass = "";
        private string m_dopClass = "";

        /// <summary>
        /// Runs two regex passes over PaymentDestination. The first finds up to two 11-digit
        /// numbers, each needing a non-digit on both sides, so a number at the very start or end of
        /// the text is not captured. With one number it lands in ls1; with two, the first goes to
        /// ls1 and the second to ls2. Any single-line text matches, because both groups are
        /// optional.
        /// </summary>
        private void PrepareData()
        {
            // Goes into the header line of GetEdeStr.
            m_version = Utils.GetBksVersion();

            // 1. Поиск в назначении платежа номеров лицевых счетов
            string pattern = @"^(?:(?'pref'.*?)\D(?'ls1'\d{11})\D)?(?:.*?\D(?'ls2'\d{11})\D)?.*$";
            Regex regex = new Regex(pattern);
            if (regex.IsMatch(PaymentDestination))
            {
                Match match = regex.Match(PaymentDestination);
                string prefix = match.Groups["pref"].Value;
                string lsNum1 = match.Groups["ls1"].Value;
                string lsNum2 = match.Groups["ls2"].Value;

                #region Счета
                // ЛС как 11-й номер из платежа
                if (!lsNum2.IsStringEmpty() && !lsNum2.StartsWith("02")) // ЛС не начинается с номера бух. счета
                {
                    AccountPayerLS = lsNum2;
                }

                // ЛС как первый из двух 11-х номеров из платежа
                if (AccountPayerLS.IsStringEmpty() &&
                    !lsNum1.IsStringEmpty() && !lsNum1.StartsWith("02")) // ЛС не начинается с номера бух. счета
                {
                    // Checked only when the second number did not qualify; if neither qualifies,
                    // AccountPayerLS keeps its previous value.
                    AccountPayerLS = lsNum1;
                }
                #endregion

                // 20.1 Расширение для заполнения Ведомственной структуры расходов
                // рассматривается только назначение платежа
                pattern = @"(?<!\d)(?'ved'\d{3})(?!\d)(?'razd1'.{1,3}?)";
                // Each (?<!\d) and (?!\d) pair pins a digit run to its exact length, so a 4-digit
                // code cannot be cut out of a longer number. The separators between codes are 1 to
                // 3 characters long.
                pattern += @"(?<!\d)(?'podr'\d{4})(?!\d).{1,3}";
                pattern += @"(?<!\d)(?'cst'\d{7})(?!\d).{1,3}";
                pattern += @"(?<!\d)(?'ras'\d{3})(?!\d).{1,3}";
                pattern += @"(?<!\d)(?'ecc'\d{3})(?!\d)(?'razd2'.{0,3}?)";
                pattern += @"(?<!\d)(?'dop'\d{1,20})(?!\d)";
                prefix = string.Format(" {0}", prefix); // Нужно, чтоб работали регулярные выражения
                regex = new Regex(pattern);
                // When ls1 was not captured the prefix is only the added space, nothing matches,
                // and the columns stay empty.
                if (regex.IsMatch(prefix))
                {
                    match = regex.Match(prefix);
                    m_vedom = match.Groups["ved"].Value;
                    m_podrazdel = match.Groups["podr"].Value;
                    m_centralStat = match.Groups["cst"].Value;
                    m_rashodType = match.Groups["ras"].Value;
                    m_econClass = match.Groups["ecc"].Value;
                    // The trailing code is taken only if the separator after the economic code
                    // equals the one after the first code. For example, "075 0709 4239900 001 290
                    // 1" has a space in both places and yields "1", while "290-1" does not.
                    if (!match.Groups["razd1"].Value.IsStringEmpty() &&
                        match.Groups["razd1"].Value == match.Groups["razd2"].Value)
                    {
                        m_dopClass = match.Groups["dop"].Value;
                    }
                }

            }
        }

        /// <summary>
        /// Builds three CRLF-terminated pipe-delimited lines: the FK header, the PP order line and
        /// the PPST expense-structure line. Slots are read by position, so adding or removing an
        /// empty slot shifts every later field. Summa appears in both the PP and PPST lines.
        /// </summary>
        public string GetEdeStr()
        {
            // Runs on every call, so the account and structure columns always reflect the current
            // PaymentDestination.
            PrepareData();

            // Заголовок файла
            string userStr = string.Format("FK|2007.07|Smart-Бюджет|{0}||\r\n", m_version);
            // Секция платежного поручения
            userStr += string.Format("PP|{0}|{1}|{2}|{3}|", Number, Date,
                PaymentDestinationCode, Summa);
            // Секция Кто платит
            userStr += string.Format("{0}|{1}|||{2}|{3}|", InnPayer, KppPayer,
                PayerName, AccountPayerLS);
            // The payer bank section begins with three empty slots, then correspondent account,
            // BIC and bank name.
            userStr += string.Format("|||{0}|{1}|{2}|||", BankAccPayer, BankBicPayer,
                BankNamePayer);
            // Секция данных получателя
            userStr += string.Format("{0}|{1}|{2}|||{3}||", InnReciever, KppReciever,
                RecieverName, "");
            // Секция данных на кого перечислены средства
            userStr += string.Format("{0}|{1}||{4}|{2}|{3}|", BankBicReciever,
                BankNameReciever, PaymentDeadline, PaymentOrder, BankAccReciever);
            // Секция назначения платежа
            userStr += string.Format("{0}|{1}||{2}|{3}|{4}|", PaymentDestination,
                0, Kbk, OkatoCode, IndexPaymentBasis);
            // Секция реквизитов документа основания платежа
            userStr += string.Format("{0}|{1}|{2}|{3}|{4}|\r\n", IndexTax, IndexNumber,
                IndexDate, IndexPaymentType, "");

            // Секция ведомственной структуры расходов
            userStr += string.Format("PPST|{0}|{1}|{2}|{3}|{4}||||||||{5}||",
                m_vedom, m_podrazdel, m_centralStat, m_rashodType,
                m_econClass, Summa);

            // The caller also uses this exact text for repeat-scan detection, so two scans compare
            // equal only if every rendered slot matches.
            return userStr;
        }
    }
}

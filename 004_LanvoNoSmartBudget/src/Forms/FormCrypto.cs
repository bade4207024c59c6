/*
 * Shows the electronic signatures on a set of documents and signs them. Each server or crypto call
 * runs through Utils.StartToWork, which takes a work handler and a completion handler. Loading
 * fetches a DataSet: its first table fills the grid and its second holds the rows to sign. The
 * sign button first fetches crypto settings, then starts a signing job, and a successful signing
 * reloads the list. The DataSet field is written by the loading job and read later by grid binding
 * and by signing, so signing relies on a completed load; callers read HasSigned after the form
 * closes.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Data;

using Infragistics.Win.UltraWinGrid;
using LanvoNo.SmartBudget.KSCommon;
using KSCommon;
using KSCommon.Services;

namespace LanvoNo.SmartBudget.Forms {
    public partial class FormCrypto : Classes.BoundsStorableForm {
        /// <summary>
        /// The signing job passes this a row's text, the certificate identifier and the provider
        /// number, and treats an empty return as a failure.
        /// </summary>
        [DllImport("XCrypt10.ocx")]
        private static extern string CPGetSignature(string Data, string Password, int Provider);

        /// <summary>
        /// Its string return is stored as CryptoSettings.CertID when the settings carry none.
        /// </summary>
        [DllImport("XCrypt10.ocx")]
        private static extern string SelectCertificate(string SignerName);
        /// <summary>
        /// Used only for primary documents: signs a file URL built from a local path, and an empty
        /// return is treated as a failure.
        /// </summary>
        [DllImport("XCrypt10.ocx")]
        private static extern string CalcURL(string url, string signerName);

        /// <summary>
        /// Document references sent to the server when signature info is read; when signatures are
        /// stored, the links come from the DataSet rows instead.
        /// </summary>
        private readonly string[] m_links;
        /// <summary>
        /// One path array per row of the second DataSet table, matched by index while signing
        /// primary documents; only the three-argument constructor sets it.
        /// </summary>
        private readonly string[][] m_primaryPaths;
        private readonly string m_documentCode;

        /// <summary>
        /// Replaced on every load; null until a load succeeds and reset to null at the start of
        /// each reload.
        /// </summary>
        private DataSet m_signInfoDataSet = null;

        private readonly StatusBarManager m_statusmanager = null;

        /// <summary>
        /// Becomes true once a signing round is accepted by the server and is never reset.
        /// </summary>
        public bool HasSigned { get { return m_hasSigned; } }


        /// <summary>
        /// m_isUseSigning starts true and keeps its last value whenever the server's signing-mode
        /// check fails.
        /// </summary>
        bool m_isPrimary, m_hasSigned, m_isUseSigning=true;
        public FormCrypto(string[] links, string documentCode) {
            InitializeComponent();
            m_links = links;
            m_documentCode = documentCode;
            m_statusmanager = new StatusBarManager(statusBar);
            LoadBounds();
        }

        public FormCrypto(string documentCode, string[] links, string[][] primaryPaths) {
            InitializeComponent();
            this.m_links = links;
            this.m_primaryPaths = primaryPaths;
            this.m_documentCode = documentCode;
            m_statusmanager = new StatusBarManager(statusBar);
            LoadBounds();
        }

        private void FormCrypto_Load(object sender, EventArgs e) {
            // A case-insensitive match of the document code selects file-based signing of primary
            // documents instead of signing text rows.
            m_isPrimary = "DOCUMENT_MODE_PRIMARY_IMAGE".Equals(m_documentCode, StringComparison.InvariantCultureIgnoreCase);
            LoadSignInfo();
        }

        private void LoadSignInfo() {
            // The progress display is started after the job is queued, and the completion handler
            // turns it off.
            Utils.StartToWork(bwGetSignInfo_DoWork, bwGetSignInfo_RunWorkerCompleted, null);
            m_statusmanager.ShowProgress = true;
            m_statusmanager.StartProgress(Properties.Resources.ProgressCryproInfo, false);
        }

        private void bwGetSignInfo_DoWork(object sender, DoWorkEventArgs e) {
            // Cleared first so a failed load leaves no stale rows from an earlier load.
            m_signInfoDataSet = null;
            try {
                ServerGetResult result = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
                if (!result.Success) {
                    e.Result = result;
                    return;
                }
                //Проверяем вообще режим использования ЭП
                var useSigningResult = result.Service.IsUseSigning(SmartClientSettings.ConnectionString);
                // A failed check is ignored here and does not stop the info query.
                if (useSigningResult.Success) {
                    m_isUseSigning = (bool)useSigningResult.Data;
                }

                ServerQueryResult resultInfo = result.Service.GetSignaturesInfo(
                    SmartClientSettings.ConnectionString, m_documentCode, m_links);
                
                // Set before the success check so the completion handler receives the service's
                // own error result.
                e.Result = resultInfo;
                if (!resultInfo.Success) {
                    ClientLogger.Error("Ошибка на сервисе при получении информации об ЭЦП. " + resultInfo.LogMessage);
                    return;
                }

                m_signInfoDataSet = Utils.UnPackData<DataSet>(resultInfo.Data as byte[]);
            } catch (Exception ex) {
                ClientLogger.Error("Не удалось получить информацию об имеющихся ЭЦП.", ex);
                // Wraps the exception in a result object so the completion handler reports it the
                // same way as a service error.
                e.Result = ServiceWrapper.GetResultObject(null, ex);
            }
        }

        private void bwGetSignInfo_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            m_statusmanager.ShowProgress = false;

            ServerResult result = e.Result as ServerResult;

            // A true return means the error was shown; the form closes because there is nothing to
            // display.
            if (Utils.ShowErrMsg(result, "Произошла ошибка при получении информации об имеющихся ЭЦП. ")) {
                Close(); // производим возврат
                return;
            }

            ultraGrid.DataSource = m_signInfoDataSet.Tables[0];
            // The link column stays in the table for signing but is hidden from the user when
            // present.
            if (ultraGrid.DisplayLayout.Bands[0].Columns.IndexOf("link") != -1) {
                ultraGrid.DisplayLayout.Bands[0].Columns["link"].Hidden = true;
            }
            // The enabled state follows the server's signing mode on every load, including the
            // reload after signing.
            ubSign.Enabled = m_isUseSigning;
        }


        private void bwSign_DoWork(object sender, DoWorkEventArgs e) {
            // Starts as a failed result so every early return reports an error through
            // ErrorMessage.
            SignDocumentsResult result = new SignDocumentsResult(); result.Success = false;
            CryptoSettings cryptoSettings = e.Argument as CryptoSettings;
            e.Result = result;
            if (LanvoNo.SmartBudget.WelraLor.Misc.IsStringEmpty(cryptoSettings.CertID)) {
                ClientLogger.Error("Не задан идентификатор ключа.");
                result.ErrorMessage = "Не задан идентификатор ключа.";
                return;
            }


            // Both arrays are sized from the second table, so with 3 rows exactly 3 links and 3
            // signatures are sent, paired by index.
            string[] links = new string[m_signInfoDataSet.Tables[1].Rows.Count];
            string[] signatures = new string[m_signInfoDataSet.Tables[1].Rows.Count];

            if (m_isPrimary) {
                //подпись первичных документов

                for (int i = 0; i < m_signInfoDataSet.Tables[1].Rows.Count; i++) {
                    links[i] = m_signInfoDataSet.Tables[1].Rows[i]["link"].ToString();

                    // Row i and m_primaryPaths[i] must describe the same document; the local path
                    // of the loaded file is what gets signed.
                    var resultFile = Classes.DocumentList.LoadPrimaryDocument(m_primaryPaths[i]);
                    if (!resultFile.Success) {
                        result.ErrorMessage = resultFile.UserMessage;
                        return;
                    }
                    var filePath = (resultFile as ServerQueryResult).Data as string;
                    var sign = CalcURL("file:///" + filePath, cryptoSettings.CertID);
                    if (LanvoNo.SmartBudget.WelraLor.Misc.IsStringEmpty(sign)) {
                        result.ErrorMessage = "Ошибка подписания первичного документа";
                        return;
                    }
                    signatures[i] = sign;
                }
            }
            else {
                //подпись бюджетных документов 
                for (int i = 0; i < m_signInfoDataSet.Tables[1].Rows.Count; i++) {
                    links[i] = m_signInfoDataSet.Tables[1].Rows[i]["link"].ToString();
                    // Any empty signature stops the whole round before the server call, so the
                    // server never receives a partial set.
                    signatures[i] = CPGetSignature(m_signInfoDataSet.Tables[1].Rows[i]["text"].ToString(), cryptoSettings.CertID, cryptoSettings.Provider);
                    if (string.IsNullOrEmpty(signatures[i])) {
                        result.ErrorMessage = "Процедура формирования ЭЦП вернула пустую строку.";
                        return;
                    }
                }

            }
            

            try {
                ServerGetResult resultService = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
                if (!resultService.Success) {
                    result.ErrorMessage = resultService.UserMessage;
                    return;
                }
                
                // The server's result replaces the local one and becomes e.Result, so its Html and
                // error message reach the completion handler.
                result = resultService.Service.SetSignatures(SmartClientSettings.ConnectionString, m_documentCode, links, signatures);
                e.Result = result;
                if (!result.Success) {
                    ClientLogger.Error(string.Format("Ошибка на сервисе при подписании документа {0}",
                        result.ErrorMessage));
                    return;
                }
            } catch (Exception ex) {
                // The message is stored on whichever result e.Result holds at that point, with
                // Success still false.
                result.ErrorMessage = ex.Message;
            }
        }
        

        private void bwSign_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            m_statusmanager.ShowProgress = false;
            // Re-enabled on every outcome, because the click handler disabled it.
            ubSign.Enabled = true;

            if (e.Error != null) {
                MessageBox.Show(e.Error.Message, "Внимание",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // A missing or wrongly typed result is reported separately from a server-side failure.
            SignDocumentsResult result = e.Result as SignDocumentsResult;
            if (result == null) {
                ClientLogger.Error("Возвращен пустой результат подписывания");
                MessageBox.Show("Ошибки подписи документа");
                return;
            }

            if (!result.Success) {
                string message = string.Format("Ошибка установки ЭЦП на сервере: {0}", result.ErrorMessage);
                ClientLogger.Error(message);
                MessageBox.Show(message, "Внимание",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            } else {
                // On success the server's Html is shown in a modal print window before the list
                // reloads.
                FormPrint formPrint = new FormPrint(result.Html);
                formPrint.Text = "Установка ЭЦП";
                formPrint.ShowDialog();
            }
            
            ClientLogger.Debug("Документ успешно подписан");

            // Set before the reload so HasSigned still reports the signing if the reload fails and
            // closes the form.
            m_hasSigned = true;
            
            // обновить список подписей
            LoadSignInfo();

        }

        private void bwGetSettings_DoWork(object sender, DoWorkEventArgs e) {
            // Runs on the worker; a failure is only logged here and is shown by the completion
            // handler.
            ServerResult resultSettings = CryptoSettings.GetCryptoSettings();
            if (!resultSettings.Success) {
                ClientLogger.Error("Не удалось получить крипто-настройки: алгоритм подписывания, идентификатор ключа. " + resultSettings.LogMessage);
            }
            e.Result = resultSettings;
        }

        private void bwGetSettings_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            m_statusmanager.ShowProgress = false;
            ServerResult result = e.Result as ServerResult;

            // On failure the button is re-enabled here, because no signing job will follow to do
            // it.
            if (Utils.ShowErrMsg(result, "Не удалось получить крипто-настройки. ")) {
                ubSign.Enabled = true;
                return;
            }

            CryptoSettings cryptoSettings = (result as ServerQueryResult).Data as CryptoSettings;
            // With no identifier configured, SelectCertificate is called with an empty signer
            // name; if it also returns nothing, the signing job stops with the key-identifier
            // error.
            if (LanvoNo.SmartBudget.WelraLor.Misc.IsStringEmpty(cryptoSettings.CertID)) {
                cryptoSettings.CertID = SelectCertificate("");
            }

            ClientLogger.Debug("настройки получены. Подписываем документ");

            // Signing starts only after the settings arrive, and receives them as the job
            // argument.
            Utils.StartToWork(bwSign_DoWork, bwSign_RunWorkerCompleted, cryptoSettings);
            m_statusmanager.ShowProgress = true;
            m_statusmanager.StartProgress(Properties.Resources.ProgressCryproSet, false);
        }


        private void ubSign_Click(object sender, EventArgs e) {
            m_statusmanager.ShowProgress = true;
            Utils.StartToWork(bwGetSettings_DoWork, bwGetSettings_RunWorkerCompleted, null);
            // Disabled so a second round cannot start while one is running; the completion
            // handlers re-enable it.
            ubSign.Enabled = false;
            m_statusmanager.StartProgress("Получение крипто-настроек для подписи документа", false);
        }

        private void ubExit_Click(object sender, EventArgs e) {
            Close();
        }

        private void FormCrypto_FormClosing(object sender, FormClosingEventArgs e){
            // Window bounds are saved on every close, including the close after a failed load.
            SaveBounds();
        }
    }
}

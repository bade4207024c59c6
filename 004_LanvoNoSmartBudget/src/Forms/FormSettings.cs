/*
 * Provides the settings dialog: it shows local client settings, fetches the reporting period and
 * the default personal account from the server, and writes changes back. On Load, if the first tab
 * is enabled, ShowServerData starts an asynchronous fetch of the DateManager. Its callback
 * DateRecieved fills the period editors and then starts the account fetch, which ends in
 * AccountRecieved. The date editors recalculate each other through the shared m_userDate, with
 * ValueChanged handlers detached while values are written back. OK copies the editors into
 * SmartClientSettings and ClientLogger, while "save to server" chains the date save and then the
 * account save through their Saved events.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using Infragistics.Win;

using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.Classes;

using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;

namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Summary description for FormSettings.
	/// </summary>
	public class FormSettings : BoundsStorableForm
	{
		/// <summary>
		/// Shared reporting-period object that every period editor handler reads and writes; it is
		/// assigned only in ShowServerData, so it stays null when the first tab is disabled.
		/// </summary>
		private DateManager m_userDate;
        /// <summary>
        /// Default personal account; it is created alongside m_userDate in ShowServerData and
        /// fetched only after the period has arrived.
        /// </summary>
        private DefaultPersonalAccount m_personalAccount;

		private System.ComponentModel.IContainer components;
		private Infragistics.Win.UltraWinTabControl.UltraTabControl utcSettings;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
		private Infragistics.Win.Misc.UltraGroupBox ugbCountPeriod;
		private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor udteEnd;
		private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor udteBegin;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor uceChangeDateEveryDay;
		private Infragistics.Win.Misc.UltraLabel ulShowFor;
		private Infragistics.Win.Misc.UltraLabel ulEndDate;
		private Infragistics.Win.Misc.UltraLabel ulBeginDate;
		private Infragistics.Win.Misc.UltraLabel ulCurrentDate;
		private Infragistics.Win.Misc.UltraButton ubTemporaryFiles;
		private Infragistics.Win.Misc.UltraButton ubOK;
		private Infragistics.Win.Misc.UltraButton ubCancel;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor uceForceNode;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor uceForceToolbar;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor uceForceDocumentSchema;
		private Infragistics.Win.Misc.UltraGroupBox ugbServerSettings;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor uteSqlTimeout;
		private Infragistics.Win.Misc.UltraLabel ulSqlTimeOut;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor uteDataBase;
		private Infragistics.Win.Misc.UltraLabel ulDataBase;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor uteSqlServer;
		private Infragistics.Win.Misc.UltraLabel ulSqlServer;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor uteServiceTimeout;
		private Infragistics.Win.Misc.UltraLabel ulServiceTimeOut;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor uteAppServer;
		private Infragistics.Win.Misc.UltraLabel ulAppServer;
		private Infragistics.Win.Misc.UltraButton ubUpdateDictionary;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor uceForceDates;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor uceForceComplexSettings;
		private Infragistics.Win.Misc.UltraButton ubSaveToServer;
		private Infragistics.Win.Misc.UltraGroupBox ugbCaching;
		private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor udteCurrent;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor uceShowFor;
		private Infragistics.Win.Misc.UltraButton ubShowLog;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
		private Infragistics.Win.Misc.UltraGroupBox ugbLogging;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet uosLogging;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor uceRefreshDocList;
		/// <summary>
		/// Counts how many keys of the Ctrl sequence in FormSettings_KeyUp have matched so far; it
		/// is reset to 0 on a mismatch or when the sequence completes.
		/// </summary>
		private int m_hiddenTabState;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor personalAccountEdit;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor uceLan;
		private Infragistics.Win.Misc.UltraButton registerButton;
		private Infragistics.Win.Misc.UltraButton updateServerData;
        private UltraTabPageControl ultraTabPageControl4;
        private UltraGroupBox ultraGroupBox1;
        private UltraButton ultraButton1;
        private UltraButton ultraButton2;
        private UltraTextEditor ultraTextEditor1;
        private UltraLabel ultraLabel2;
        private UltraButton ultraButton3;
        private UltraDateTimeEditor ultraDateTimeEditor1;
        private UltraComboEditor ultraComboEditor1;
        private UltraDateTimeEditor ultraDateTimeEditor2;
        private UltraDateTimeEditor ultraDateTimeEditor3;
        private UltraCheckEditor ultraCheckEditor2;
        private UltraLabel ultraLabel3;
        private UltraLabel ultraLabel4;
        private UltraLabel ultraLabel5;
        private UltraLabel ultraLabel6;
		private System.Windows.Forms.CheckBox showLocalCheckBox;
        private UltraButton logCopyButton;
        private SaveFileDialog saveFileDialog;
        private UltraCheckEditor uceCompressPrimary;
        private UltraGroupBox ultraGroupBox2;
        private UltraTextEditor readerDllPath;
        private UltraLabel ultraLabel11;
        private OpenFileDialog openReaderDllDialog;
		
		/// <summary>
		/// Создает окно настроек VALSANO.Smart.Budget.
		/// </summary>
		public FormSettings()
		{
			InitializeComponent();

            // Restores the stored window geometry; SaveBounds in FormSettings_FormClosing is its
            // counterpart. The observer constructor below does not call it.
            LoadBounds();
		}

		/// <summary>
		/// Создает окно настроек с возможностью отключения настроек комплекса
		/// для наблюдателей
		/// </summary>
		/// <param name="disableComplexSettings">Тру для наблюдателей</param>
		public FormSettings(bool disableComplexSettings)
		{
			InitializeComponent();
			// Disabling tab 0 also makes FormSettings_Load skip ShowServerData, so m_userDate and
			// m_personalAccount are never created for observers.
			if (disableComplexSettings)
			{
				utcSettings.Tabs[0].Enabled = false;
			}
		}

		/// <summary>
		/// Загрузка окна
		/// </summary>
		private void FormSettings_Load(object sender, System.EventArgs e)
		{
			// The Enabled state of tab 0 is the only signal from the constructor about whether
			// server data should be fetched.
			if (utcSettings.Tabs[0].Enabled)
			{
				ShowServerData(false);
			}
			// The asynchronous fetch is already running when Init and ShowSettings execute, so the
			// server values arrive after the local settings are shown.
			Init();
			ShowSettings();
		}

        private void Init()
        {
            // ColorScheme is a static property, so this changes the Office2007 colour scheme for
            // every Infragistics control in the process, not only for this form.
            Infragistics.Win.Office2007ColorTable.ColorScheme = Infragistics.Win.Office2007ColorScheme.Black;
            // Each text editor gets a "..." button on its right. The handler here takes (object,
            // EventArgs), which is accepted for EditorButtonEventHandler because
            // EditorButtonEventArgs derives from EventArgs.
            Infragistics.Win.UltraWinEditors.EditorButton button = new Infragistics.Win.UltraWinEditors.EditorButton("pathButton");
            button.Text = "...";
            button.Click += readerPath_ButtonClick;
            readerDllPath.ButtonsRight.Add(button);
            button = new Infragistics.Win.UltraWinEditors.EditorButton("accButton");
            button.Text = "...";
            button.Click += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(selectAccountButton_Click);
            personalAccountEdit.ButtonsRight.Add(button);
        }

        private void readerPath_ButtonClick(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs args)
        {
            // The path changes only when the user confirms the dialog, and it reaches
            // SmartClientSettings only when OK is pressed.
            if (openReaderDllDialog.ShowDialog() == DialogResult.OK)
            {
                readerDllPath.Text = openReaderDllDialog.FileName;
            }
        }

		/// <summary>
		/// Подключает и показывает серверные параметры
		/// </summary>
		private void ShowServerData(bool forceDownload)
		{
			// Fresh objects are built and the Saved handlers are attached on every call, including
			// each "update from server" click.
			m_userDate = DateManager.GetDateManager();
            m_personalAccount = new DefaultPersonalAccount();
			m_userDate.Saved += new AsyncCompletedHandler(UserDateSavedHandler);
            m_personalAccount.Saved += new AsyncCompletedHandler(AccountSavedHandler);

			// A null manager is treated as a cancellation by the user. In that case DateRecieved
			// runs synchronously with null arguments, so the editors are filled from m_userDate as
			// it stands.
			ObjectManager om = ObjectManager.PrepareManager(m_userDate);
			if (om != null)
			{
				om.ObjectRecieved += new ObjectLoadedHandler(DateRecieved);
				// The force flag set here is copied onto the account in DateRecieved, so a forced
				// refresh applies to both objects.
				m_userDate.ManagerParams.isDownloadForced = forceDownload;
				om.GetManagedAsync(true);
			}
			else
			{
				ClientLogger.Debug("Получение расчетного периода по умолчанию отменено пользователем");
				DateRecieved(null, null);
			}
		}

		/// <summary>
		/// Получен обект с параметрами периода
		/// </summary>
		private void DateRecieved(IManagableObject managable, object result)
		{
			// When ShowErrMsg reports an error, the method returns before the editors are touched,
			// and the account fetch is never started.
			if (Utils.ShowErrMsg(managable, "Ошибка получения расчетного периода. "))
			{
				return;
			}
			// The handlers are detached so that writing the loaded values does not trigger
			// UpdatePeriodParams recalculations.
			DisableControlsEventHandling();

			uceChangeDateEveryDay.Checked = m_userDate.ChangeDateEveryDay;
			// The list is cleared first, so a refresh from the server does not append it again.
			uceShowFor.Items.Clear();
			foreach (string item in m_userDate.ShowForList)
				uceShowFor.Items.Add(item);
			// ShowFor is one-based and the combo index is zero-based. For example, ShowFor 3
			// selects the third item at index 2, and saving adds 1 back.
			uceShowFor.SelectedIndex = m_userDate.ShowFor - 1;

			// With the daily option on, the stored date is replaced by today and the period is
			// recomputed around it before anything is displayed.
			if (uceChangeDateEveryDay.Checked)
			{
				m_userDate.Current = DateTime.Today;
				m_userDate.UpdatePeriodParams(DateManager.BaseDate.CurrentDate);
			}

			udteCurrent.Value = m_userDate.Current;
			udteBegin.Value = m_userDate.Begin;
			udteEnd.Value = m_userDate.End;

			// Handlers must be reattached exactly once here; a second attach would run each
			// recalculation twice.
			EnableControlsEventHandling();
            // The account fetch starts only after the period has been shown, so the two server
            // calls run one after the other and not in parallel.
            ObjectManager om = ObjectManager.PrepareManager(m_personalAccount);
            m_personalAccount.ManagerParams.isDownloadForced = managable.ManagerParams.isDownloadForced;
			if (om != null)
			{
                om.ObjectRecieved += new ObjectLoadedHandler(AccountRecieved);
                om.GetManagedAsync();
			}
			else
			{
                ClientLogger.Debug("Получение лицевого счета по умолчанию отменено пользователем");
                AccountRecieved(null, null);
			}
		}

        private void AccountRecieved(IManagableObject sender, object result)
        {
            // The error message does not stop the text update; the editor shows whatever Account
            // holds after a failure.
            Utils.ShowErrMsg(sender, "Ошибка получения лицевого счета по умолчанию. ");
            personalAccountEdit.Text= m_personalAccount.Account;
        }

		/// <summary>
		/// Показывает настройки
		/// </summary>
		private void ShowSettings()
		{
			// Every field shown here must also be written back in ubOK_Click, or edits to it are
			// silently discarded.
			uceForceToolbar.Checked = SmartClientSettings.ForceToolbar;
			uceForceNode.Checked = SmartClientSettings.ForceNavigator;
			uceForceDocumentSchema.Checked = SmartClientSettings.ForceDocumentSchema;
			uceForceDates.Checked = SmartClientSettings.ForceDates;
			uceForceComplexSettings.Checked = SmartClientSettings.ForceComplexSettings;
			uceCompressPrimary.Checked = SmartClientSettings.CompressPrimary;
			uteSqlTimeout.Text = SmartClientSettings.ConnectionTimeout.ToString();
			// ServiceTimeout is stored in milliseconds and shown in whole seconds, and integer
			// division truncates: 30500 shows as 30. ConnectionTimeout is shown unchanged.
			uteServiceTimeout.Text = (SmartClientSettings.ServiceTimeout / 1000).ToString();
			uteAppServer.Text = SmartClientSettings.AppServer;
			uteSqlServer.Text = SmartClientSettings.SqlServer;
			uteDataBase.Text = SmartClientSettings.DataBase;
			uceLan.Checked = SmartClientSettings.Lan;
			uceRefreshDocList.Checked = SmartClientSettings.RefreshDocumentList;
			uosLogging.Value = ClientLogger.LogLevel;
            readerDllPath.Text = SmartClientSettings.ReaderDllPath;
		}

		/// <summary>
		/// Sets settings for smart budget instance and close window
		/// </summary>
		private void ubOK_Click(object sender, System.EventArgs e)
		{
			int connectionTimeout, serviceTimeout;
			// Both fields must parse before anything is stored, so a bad value leaves all settings
			// untouched.
			if (!int.TryParse(uteSqlTimeout.Text, out connectionTimeout) || !int.TryParse(uteServiceTimeout.Text, out serviceTimeout))
			{
				MessageBox.Show("Таймаут задается целым числом секунд.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				// ubOK carries DialogResult.OK, and resetting it to None keeps the modal dialog
				// open so the user can correct the value.
				DialogResult = DialogResult.None;
				return;
			}
			SmartClientSettings.ForceDocumentSchema = uceForceDocumentSchema.Checked;
			SmartClientSettings.ForceNavigator = uceForceNode.Checked;
			SmartClientSettings.ForceToolbar = uceForceToolbar.Checked;
			SmartClientSettings.ForceDates = uceForceDates.Checked;
			SmartClientSettings.ForceComplexSettings = uceForceComplexSettings.Checked;
			SmartClientSettings.CompressPrimary = uceCompressPrimary.Checked;

			SmartClientSettings.AppServer = uteAppServer.Text;
			SmartClientSettings.SqlServer = uteSqlServer.Text;
			SmartClientSettings.DataBase = uteDataBase.Text;
			SmartClientSettings.ConnectionTimeout = connectionTimeout;
			// Converts seconds back to milliseconds, so 30 becomes 30000; values shown at load
			// round-trip except for the truncated fraction.
			SmartClientSettings.ServiceTimeout = serviceTimeout * 1000;
			SmartClientSettings.Lan = uceLan.Checked;
			SmartClientSettings.RefreshDocumentList = uceRefreshDocList.Checked;
		    SmartClientSettings.ReaderDllPath = readerDllPath.Text;
			// The option set's DataValues are the strings OFF, ERROR and DEBUG, which are passed
			// to LogLevel as text.
			ClientLogger.LogLevel = uosLogging.Value.ToString();
			Close();
		}

		/// <summary>
		/// Кнопка закрытия окна
		/// </summary>
		private void ubCancel_Click(object sender, System.EventArgs e)
		{
			// Nothing local is written, but anything already sent with "save to server" stays
			// saved.
			Close();
		}
		
		/// <summary>
		/// открывает окно с проверкой обновлений
		/// </summary>
		private void ubUpdateDictionary_Click(object sender, System.EventArgs e)
		{
			FormDictionaryUpdate newForm = new FormDictionaryUpdate();
			newForm.ShowDialog();
		}
		
		/// <summary>
		/// Отключает обработку событий контролов на время присваивания им значений
		/// </summary>
		private void DisableControlsEventHandling()
		{
			// Removing a new delegate works because delegate equality compares the target and the
			// method; removing one that is not attached does nothing.
			uceShowFor.ValueChanged -= new System.EventHandler(uceShowFor_ValueChanged);
			udteCurrent.ValueChanged -= new EventHandler(udteCurrent_ValueChanged);
			udteEnd.ValueChanged -= new EventHandler(udteEnd_ValueChanged);
			udteBegin.ValueChanged -= new EventHandler(udteBegin_ValueChanged);
		}
		
		/// <summary>
		/// Включает обработку событий контролов
		/// </summary>
		private void EnableControlsEventHandling()
		{
			uceShowFor.ValueChanged += new EventHandler(uceShowFor_ValueChanged);
			udteCurrent.ValueChanged += new EventHandler(udteCurrent_ValueChanged);
			udteEnd.ValueChanged += new EventHandler(udteEnd_ValueChanged);
			udteBegin.ValueChanged += new EventHandler(udteBegin_ValueChanged);
		}
		
		/// <summary>
		/// Saves parameters to server
		/// </summary>
		private void ubSaveToServer_Click(object sender, System.EventArgs e)
		{
			// The editor values are copied into m_userDate before Save. Completion arrives later
			// through UserDateSavedHandler. The designer gives this button DialogResult.Cancel, so
			// in a modal showing the click also closes the dialog without applying the local
			// settings.
			m_userDate.Current = udteCurrent.DateTime;
			m_userDate.Begin = udteBegin.DateTime;
			m_userDate.End = udteEnd.DateTime;
			m_userDate.ChangeDateEveryDay = uceChangeDateEveryDay.Checked;
			m_userDate.ShowFor = uceShowFor.SelectedIndex + 1;
			m_userDate.Save();
		}

		/// <summary>
		/// Вызовыется при попытке записи на сервер расчетной даты, если ошибка, то будет MessageBox
		/// </summary>
		private void UserDateSavedHandler(object sender, OperationResult result)
		{
            // The account is saved whatever the outcome of the date save; a failure only adds a
            // message.
            if (result != OperationResult.Success)
                MessageBox.Show("Ошибка записи расчетного периода на сервер.", "Ошибка",
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);

		    m_personalAccount.SaveToServer();
		}

        /// <summary>
        /// The method is static because it uses no form state, only the result code.
        /// </summary>
        private static void AccountSavedHandler(object sender, OperationResult result)
        {
            if (result != OperationResult.Success)
                MessageBox.Show("Ошибка  при сохранении лицевого счета по умолчанию на сервер.", "Ошибка",
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

		/// <summary>
		/// Изменение количества показываемых дней расчетного периода
		/// </summary>
		private void uceShowFor_ValueChanged(object sender, System.EventArgs e)
		{
			// Each period handler follows the same pattern. It stores the changed value, calls
			// UpdatePeriodParams with the value that anchors the recalculation, then writes Begin
			// and End back with the handlers detached so the write-back does not recurse.
			m_userDate.ShowFor = uceShowFor.SelectedIndex + 1;
			m_userDate.UpdatePeriodParams(DateManager.BaseDate.CurrentDate);
			DisableControlsEventHandling();
			udteBegin.Value = m_userDate.Begin;
			udteEnd.Value = m_userDate.End;
			EnableControlsEventHandling();
		}

		/// <summary>
		/// Изменение отчетной даты
		/// </summary>
		private void udteCurrent_ValueChanged(object sender, System.EventArgs e)
		{
			m_userDate.Current = udteCurrent.DateTime;
			// The current date anchors the recalculation, so Begin and End move around it.
			m_userDate.UpdatePeriodParams(DateManager.BaseDate.CurrentDate);
			DisableControlsEventHandling();
			udteBegin.Value = m_userDate.Begin;
			udteEnd.Value = m_userDate.End;
			EnableControlsEventHandling();
		}

		/// <summary>
		/// Изменение дня окончания периода
		/// </summary>
		private void udteEnd_ValueChanged(object sender, System.EventArgs e)
		{
			m_userDate.End = udteEnd.DateTime;
            // The end date anchors the recalculation. End is written back too because
            // UpdatePeriodParams may change it.
            m_userDate.UpdatePeriodParams(DateManager.BaseDate.DateEndPeriod);
			DisableControlsEventHandling();
			udteBegin.Value = m_userDate.Begin;
			udteEnd.Value = m_userDate.End;
			EnableControlsEventHandling();
		}

		/// <summary>
		/// Изменение дня начала периода
		/// </summary>
		private void udteBegin_ValueChanged(object sender, System.EventArgs e)
		{
			m_userDate.Begin = udteBegin.DateTime;
			// The begin date anchors the recalculation, so End follows the new Begin.
			m_userDate.UpdatePeriodParams(DateManager.BaseDate.DateBeginPeriod);
			DisableControlsEventHandling();
			udteBegin.Value = m_userDate.Begin;
			udteEnd.Value = m_userDate.End;
			EnableControlsEventHandling();
		}
		
		/// <summary>
		/// Создает и отображает окно менеджера временных файлов
		/// </summary>
		private void ubTemporaryFiles_Click(object sender, System.EventArgs e)
		{
			// The shared "show local data" checkbox decides what the cache manager lists; using
			// disposes the child form once it closes.
			using (FormSelectTemporary newForm = new FormSelectTemporary(showLocalCheckBox.Checked))
			{
				newForm.ShowDialog();
			}
		}

        /// <summary>
        /// Определяет произвольно отсортированный набор логов,
        /// ищет самый свежий
        /// </summary>
        /// <returns>Путь к файлу самого свежего лога</returns>
        private static string DetermineLogPath()
        {
            // Log files live in a LOGS folder next to the executable.
            string path = Path.Combine(Application.StartupPath, "LOGS");
            // The prefix is "log" followed by the year and a zero-padded month and day, so a
            // single-digit month or day gets a leading 0.
            string today = String.Format("log{0}{1:00}{2:00}",
                                     DateTime.Now.Year,
                                     DateTime.Now.Month,
                                     DateTime.Now.Day);
            // A missing LOGS folder throws here; both callers catch the exception and show it.
            string[] existentFiles = Directory.GetFiles(path, today + '*');
            if (existentFiles.Length == 1)
                return existentFiles[0];
            // The argument is a tick count, not a year, so the start value lies just after
            // DateTime.MinValue and any real write time exceeds it.
            DateTime lastTime = new System.DateTime(DateTime.Now.Year - 1);
            foreach (string file in existentFiles)
            {
                System.DateTime dt = System.IO.File.GetLastWriteTime(file);
                // The two-part test is equivalent to dt <= lastTime, so only strictly newer files
                // win, and on a tie the earlier-listed file is kept.
                if (dt.Date < lastTime.Date || dt.Date == lastTime.Date && dt.TimeOfDay <= lastTime.TimeOfDay) continue;
                lastTime = dt;
                path = file;
            }
            // When no file matches, the LOGS folder path itself is returned. ShowLog then reports
            // "not found" because File.Exists is false for a folder, and the copy fails into its
            // catch.
            return path;
        }

		/// <summary>
		/// Открывает с какой-либо программой последний лог-файл
		/// </summary>
		private void ubShowLog_Click(object sender, System.EventArgs e)
		{
			try
			{
                string logName = DetermineLogPath();
			    if (File.Exists(logName))
			    {
			        // The newest log is opened in Notepad.
			        Process.Start("notepad.exe", logName);
			    }
			    else
			    {
			        MessageBox.Show("Лог не найден.", "Сообщение",
			                        MessageBoxButtons.OK, MessageBoxIcon.Information);
			    }
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка открытия лога приложения", ex);
				MessageBox.Show("Ошибка открытия лога. \r\n" + ex.Message, "Ошибка",
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

		}
		
		/// <summary>
		/// Перед закрытием окна запомнить его геометрию
		/// </summary>
		private void FormSettings_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// The window geometry is stored on every close, whether by OK, Cancel or the window
			// frame.
			SaveBounds();
		}
		
		/// <summary>
		/// При смене лицевого счета устанавливает его значение в объекте
		/// </summary>
		private void personalAccountEdit_Leave(object sender, System.EventArgs e)
		{
            // The editor shows whatever SetAccount returns, not the raw input the user typed.
            personalAccountEdit.Text = m_personalAccount.SetAccount(personalAccountEdit.Text);
		}

		/// <summary>
		/// Выбирает по умолчанию лицевой счет, установленный в программе
		/// </summary>
		private void selectAccountButton_Click(object sender, System.EventArgs e)
		{
            // The text changes only when SelectAccount reports a selection.
            if (m_personalAccount.SelectAccount())
            { 
                personalAccountEdit.Text = m_personalAccount.Account;
            }
		}

		/// <summary>
		/// Регистрирует FoxPro OLE DLL
		/// </summary>
		private void registerButton_Click(object sender, System.EventArgs e)
		{
			try 
			{
				// The quotes keep a startup path that contains spaces as one argument. Only a
				// failure to start regsvr32 is caught; its own result is not checked.
				Process.Start("regsvr32", "\"" + Application.StartupPath + "\\vfpoledb\"");
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка регистрации DLL", ex);
				MessageBox.Show(string.Format("Ошибка регистрации DLL.{0}", ex.Message), "Ошибка");
			}
		}

		/// <summary>
		/// Обновить расчетную дату при выходе из контрола
		/// </summary>
		private void udteCurrent_Leave(object sender, System.EventArgs e)
		{
			// Both leaving the date editor and clicking the daily checkbox (wired in the designer)
			// route here to reapply the daily rule.
			uceChangeDateEveryDay_CheckedChanged(null, null);
		}
		

		private void uceChangeDateEveryDay_CheckedChanged(object sender, System.EventArgs e)
		{
			// Writing the editor fires udteCurrent_ValueChanged, which recomputes Begin and End.
			// Unlike DateRecieved, this uses Now with its time of day, not Today.
			if (uceChangeDateEveryDay.Checked)
				udteCurrent.DateTime = DateTime.Now;
		}

		/// <summary>
		/// Обновить с сервера
		/// </summary>
		private void updateServerData_Click(object sender, System.EventArgs e)
		{
			// Passing true sets isDownloadForced for both the period and the account fetch.
			ShowServerData(true);
		}

		private void FormSettings_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Ctrl must be held for every key. Each matching KeyUp advances the index and a wrong
			// key resets it to 0, so K, E, K restarts from the beginning. Completing all ten keys
			// toggles tab 3, which the designer hides. KeyPreview lets the form see keys pressed
			// in child controls.
			Keys[] sequense = new []{Keys.K, Keys.E, Keys.Y, Keys.S, Keys.Y, Keys.S, Keys.T, Keys.E, Keys.M, Keys.S};
			// Key releases without Ctrl are ignored and leave the progress unchanged.
			if (!e.Control) return;
			if (e.KeyCode == sequense[m_hiddenTabState])
			{
				m_hiddenTabState++;
				if (m_hiddenTabState == sequense.Length)
				{
					m_hiddenTabState = 0;
					utcSettings.Tabs[3].Visible = !utcSettings.Tabs[3].Visible;
				}
			}
			else
                m_hiddenTabState = 0;
		}

        private void logCopyButton_Click(object sender, EventArgs e)
        {
            try
            {
                string logName = DetermineLogPath();
                // The newest log's file name is suggested as the default target.
                saveFileDialog.FileName = Path.GetFileName(logName);
                if (saveFileDialog.ShowDialog() != DialogResult.OK) return;
                string folder = Path.GetDirectoryName(saveFileDialog.FileName);
                // A missing target folder is created so that the copy does not fail on the
                // directory.
                if (!Directory.Exists(folder)) 
                {
                    Directory.CreateDirectory(folder);
                }
                // Without the overwrite flag, an existing target makes File.Copy throw, and the
                // exception ends in the catch below.
                File.Copy(logName, saveFileDialog.FileName);
            }
			catch (Exception ex)
			{
                MessageBox.Show(String.Format("Ошибка копирования файла. {0}", ex.Message),
						"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components holds only designer-created components, so it may be null when the
			// designer added none.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout and wires the event handlers used above. Among them: ubOK and ubCancel
		/// carry DialogResult values, the fourth tab starts hidden, KeyPreview is enabled for the
		/// key sequence, and the daily checkbox's Click is routed to udteCurrent_Leave.
		/// </summary>
		private void InitializeComponent()
		{
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            this.utcSettings = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ugbCountPeriod = new Infragistics.Win.Misc.UltraGroupBox();
            this.updateServerData = new Infragistics.Win.Misc.UltraButton();
            this.personalAccountEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ubSaveToServer = new Infragistics.Win.Misc.UltraButton();
            this.udteCurrent = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.uceShowFor = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.udteEnd = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.udteBegin = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.uceChangeDateEveryDay = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ulShowFor = new Infragistics.Win.Misc.UltraLabel();
            this.ulEndDate = new Infragistics.Win.Misc.UltraLabel();
            this.ulBeginDate = new Infragistics.Win.Misc.UltraLabel();
            this.ulCurrentDate = new Infragistics.Win.Misc.UltraLabel();
            this.showLocalCheckBox = new System.Windows.Forms.CheckBox();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            this.readerDllPath = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel11 = new Infragistics.Win.Misc.UltraLabel();
            this.uceLan = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ugbServerSettings = new Infragistics.Win.Misc.UltraGroupBox();
            this.uteSqlTimeout = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ulSqlTimeOut = new Infragistics.Win.Misc.UltraLabel();
            this.uteDataBase = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ulDataBase = new Infragistics.Win.Misc.UltraLabel();
            this.uteSqlServer = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ulSqlServer = new Infragistics.Win.Misc.UltraLabel();
            this.uteServiceTimeout = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ulServiceTimeOut = new Infragistics.Win.Misc.UltraLabel();
            this.uteAppServer = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ulAppServer = new Infragistics.Win.Misc.UltraLabel();
            this.ugbCaching = new Infragistics.Win.Misc.UltraGroupBox();
            this.uceCompressPrimary = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.uceRefreshDocList = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.uceForceComplexSettings = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.uceForceDates = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ubUpdateDictionary = new Infragistics.Win.Misc.UltraButton();
            this.uceForceToolbar = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.uceForceDocumentSchema = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.uceForceNode = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ugbLogging = new Infragistics.Win.Misc.UltraGroupBox();
            this.logCopyButton = new Infragistics.Win.Misc.UltraButton();
            this.uosLogging = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.ubShowLog = new Infragistics.Win.Misc.UltraButton();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ubOK = new Infragistics.Win.Misc.UltraButton();
            this.ubCancel = new Infragistics.Win.Misc.UltraButton();
            this.ubTemporaryFiles = new Infragistics.Win.Misc.UltraButton();
            this.registerButton = new Infragistics.Win.Misc.UltraButton();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraButton1 = new Infragistics.Win.Misc.UltraButton();
            this.ultraButton2 = new Infragistics.Win.Misc.UltraButton();
            this.ultraTextEditor1 = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraButton3 = new Infragistics.Win.Misc.UltraButton();
            this.ultraDateTimeEditor1 = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.ultraComboEditor1 = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraDateTimeEditor2 = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.ultraDateTimeEditor3 = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.ultraCheckEditor2 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openReaderDllDialog = new System.Windows.Forms.OpenFileDialog();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugbCountPeriod)).BeginInit();
            this.ugbCountPeriod.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.personalAccountEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udteCurrent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uceShowFor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udteEnd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udteBegin)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.readerDllPath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugbServerSettings)).BeginInit();
            this.ugbServerSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uteSqlTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteDataBase)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteSqlServer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteServiceTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteAppServer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugbCaching)).BeginInit();
            this.ugbCaching.SuspendLayout();
            this.ultraTabPageControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugbLogging)).BeginInit();
            this.ugbLogging.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uosLogging)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.utcSettings)).BeginInit();
            this.utcSettings.SuspendLayout();
            this.ultraTabSharedControlsPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDateTimeEditor1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraComboEditor1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDateTimeEditor2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDateTimeEditor3)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.ugbCountPeriod);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(594, 268);
            // 
            // ugbCountPeriod
            // 
            this.ugbCountPeriod.BackColorInternal = System.Drawing.Color.Transparent;
            this.ugbCountPeriod.Controls.Add(this.updateServerData);
            this.ugbCountPeriod.Controls.Add(this.personalAccountEdit);
            this.ugbCountPeriod.Controls.Add(this.ultraLabel1);
            this.ugbCountPeriod.Controls.Add(this.ubSaveToServer);
            this.ugbCountPeriod.Controls.Add(this.udteCurrent);
            this.ugbCountPeriod.Controls.Add(this.uceShowFor);
            this.ugbCountPeriod.Controls.Add(this.udteEnd);
            this.ugbCountPeriod.Controls.Add(this.udteBegin);
            this.ugbCountPeriod.Controls.Add(this.uceChangeDateEveryDay);
            this.ugbCountPeriod.Controls.Add(this.ulShowFor);
            this.ugbCountPeriod.Controls.Add(this.ulEndDate);
            this.ugbCountPeriod.Controls.Add(this.ulBeginDate);
            this.ugbCountPeriod.Controls.Add(this.ulCurrentDate);
            this.ugbCountPeriod.Location = new System.Drawing.Point(10, 3);
            this.ugbCountPeriod.Name = "ugbCountPeriod";
            this.ugbCountPeriod.Size = new System.Drawing.Size(573, 195);
            this.ugbCountPeriod.TabIndex = 0;
            this.ugbCountPeriod.Text = "Расчетный период";
            // 
            // updateServerData
            // 
            this.updateServerData.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.updateServerData.Location = new System.Drawing.Point(309, 166);
            this.updateServerData.Name = "updateServerData";
            this.updateServerData.Size = new System.Drawing.Size(126, 23);
            this.updateServerData.TabIndex = 7;
            this.updateServerData.Text = "Обновить с сервера";
            this.updateServerData.Click += new System.EventHandler(this.updateServerData_Click);
            // 
            // personalAccountEdit
            // 
            appearance1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.personalAccountEdit.Appearance = appearance1;
            this.personalAccountEdit.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.personalAccountEdit.Location = new System.Drawing.Point(399, 20);
            this.personalAccountEdit.Name = "personalAccountEdit";
            this.personalAccountEdit.ShowOverflowIndicator = true;
            this.personalAccountEdit.Size = new System.Drawing.Size(168, 21);
            this.personalAccountEdit.TabIndex = 5;
            this.personalAccountEdit.Leave += new System.EventHandler(this.personalAccountEdit_Leave);
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Location = new System.Drawing.Point(235, 25);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(158, 19);
            this.ultraLabel1.TabIndex = 7;
            this.ultraLabel1.Text = "Лицевой счет по умолчанию";
            // 
            // ubSaveToServer
            // 
            this.ubSaveToServer.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.ubSaveToServer.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ubSaveToServer.Location = new System.Drawing.Point(441, 166);
            this.ubSaveToServer.Name = "ubSaveToServer";
            this.ubSaveToServer.Size = new System.Drawing.Size(126, 23);
            this.ubSaveToServer.TabIndex = 8;
            this.ubSaveToServer.Text = "Записать на сервер";
            this.ubSaveToServer.Click += new System.EventHandler(this.ubSaveToServer_Click);
            // 
            // udteCurrent
            // 
            appearance2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.udteCurrent.Appearance = appearance2;
            this.udteCurrent.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.udteCurrent.Location = new System.Drawing.Point(112, 20);
            this.udteCurrent.Name = "udteCurrent";
            this.udteCurrent.Size = new System.Drawing.Size(97, 21);
            this.udteCurrent.TabIndex = 0;
            this.udteCurrent.ValueChanged += new System.EventHandler(this.udteCurrent_ValueChanged);
            this.udteCurrent.Leave += new System.EventHandler(this.udteCurrent_Leave);
            // 
            // uceShowFor
            // 
            appearance3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.uceShowFor.Appearance = appearance3;
            this.uceShowFor.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.uceShowFor.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.uceShowFor.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.uceShowFor.Location = new System.Drawing.Point(113, 106);
            this.uceShowFor.Name = "uceShowFor";
            this.uceShowFor.ShowOverflowIndicator = true;
            this.uceShowFor.Size = new System.Drawing.Size(96, 21);
            this.uceShowFor.TabIndex = 3;
            this.uceShowFor.ValueChanged += new System.EventHandler(this.uceShowFor_ValueChanged);
            // 
            // udteEnd
            // 
            appearance4.BackColor = System.Drawing.Color.WhiteSmoke;
            this.udteEnd.Appearance = appearance4;
            this.udteEnd.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.udteEnd.Location = new System.Drawing.Point(112, 78);
            this.udteEnd.Name = "udteEnd";
            this.udteEnd.Size = new System.Drawing.Size(97, 21);
            this.udteEnd.TabIndex = 2;
            this.udteEnd.ValueChanged += new System.EventHandler(this.udteEnd_ValueChanged);
            // 
            // udteBegin
            // 
            appearance5.BackColor = System.Drawing.Color.WhiteSmoke;
            this.udteBegin.Appearance = appearance5;
            this.udteBegin.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.udteBegin.Location = new System.Drawing.Point(112, 49);
            this.udteBegin.Name = "udteBegin";
            this.udteBegin.Size = new System.Drawing.Size(97, 21);
            this.udteBegin.TabIndex = 1;
            this.udteBegin.ValueChanged += new System.EventHandler(this.udteBegin_ValueChanged);
            // 
            // uceChangeDateEveryDay
            // 
            this.uceChangeDateEveryDay.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2003CheckBox;
            this.uceChangeDateEveryDay.Location = new System.Drawing.Point(7, 141);
            this.uceChangeDateEveryDay.Name = "uceChangeDateEveryDay";
            this.uceChangeDateEveryDay.Size = new System.Drawing.Size(224, 20);
            this.uceChangeDateEveryDay.TabIndex = 4;
            this.uceChangeDateEveryDay.Text = "Менять расчетную дату каждый день";
            this.uceChangeDateEveryDay.CheckedChanged += new System.EventHandler(this.uceChangeDateEveryDay_CheckedChanged);
            this.uceChangeDateEveryDay.Click += new System.EventHandler(this.udteCurrent_Leave);
            // 
            // ulShowFor
            // 
            this.ulShowFor.Location = new System.Drawing.Point(6, 111);
            this.ulShowFor.Name = "ulShowFor";
            this.ulShowFor.Size = new System.Drawing.Size(100, 23);
            this.ulShowFor.TabIndex = 3;
            this.ulShowFor.Text = "Показывать за";
            // 
            // ulEndDate
            // 
            this.ulEndDate.Location = new System.Drawing.Point(6, 82);
            this.ulEndDate.Name = "ulEndDate";
            this.ulEndDate.Size = new System.Drawing.Size(100, 23);
            this.ulEndDate.TabIndex = 2;
            this.ulEndDate.Text = "Конец периода";
            // 
            // ulBeginDate
            // 
            this.ulBeginDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.ulBeginDate.Location = new System.Drawing.Point(6, 53);
            this.ulBeginDate.Name = "ulBeginDate";
            this.ulBeginDate.Size = new System.Drawing.Size(100, 23);
            this.ulBeginDate.TabIndex = 1;
            this.ulBeginDate.Text = "Начало периода";
            // 
            // ulCurrentDate
            // 
            this.ulCurrentDate.Location = new System.Drawing.Point(6, 24);
            this.ulCurrentDate.Name = "ulCurrentDate";
            this.ulCurrentDate.Size = new System.Drawing.Size(100, 23);
            this.ulCurrentDate.TabIndex = 0;
            this.ulCurrentDate.Text = "Расчетная дата";
            // 
            // showLocalCheckBox
            // 
            this.showLocalCheckBox.AutoSize = true;
            this.showLocalCheckBox.Location = new System.Drawing.Point(11, 21);
            this.showLocalCheckBox.Name = "showLocalCheckBox";
            this.showLocalCheckBox.Size = new System.Drawing.Size(189, 17);
            this.showLocalCheckBox.TabIndex = 0;
            this.showLocalCheckBox.Text = "Показывать локальные данные";
            this.showLocalCheckBox.UseVisualStyleBackColor = true;
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.ultraGroupBox2);
            this.ultraTabPageControl2.Controls.Add(this.uceLan);
            this.ultraTabPageControl2.Controls.Add(this.ugbServerSettings);
            this.ultraTabPageControl2.Controls.Add(this.ugbCaching);
            this.ultraTabPageControl2.Controls.Add(this.showLocalCheckBox);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(1, 20);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(594, 268);
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraGroupBox2.Controls.Add(this.readerDllPath);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel11);
            this.ultraGroupBox2.Location = new System.Drawing.Point(279, 166);
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.Size = new System.Drawing.Size(305, 67);
            this.ultraGroupBox2.TabIndex = 3;
            this.ultraGroupBox2.Text = "Настройки сканера";
            // 
            // readerDllPath
            // 
            appearance6.BackColor = System.Drawing.Color.WhiteSmoke;
            this.readerDllPath.Appearance = appearance6;
            this.readerDllPath.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.readerDllPath.Location = new System.Drawing.Point(6, 37);
            this.readerDllPath.Name = "readerDllPath";
            this.readerDllPath.ShowOverflowIndicator = true;
            this.readerDllPath.Size = new System.Drawing.Size(293, 21);
            this.readerDllPath.TabIndex = 0;
            // 
            // ultraLabel11
            // 
            this.ultraLabel11.Location = new System.Drawing.Point(6, 20);
            this.ultraLabel11.Name = "ultraLabel11";
            this.ultraLabel11.Size = new System.Drawing.Size(182, 23);
            this.ultraLabel11.TabIndex = 0;
            this.ultraLabel11.Text = "Путь к библиотеке АПС-Ридер";
            // 
            // uceLan
            // 
            this.uceLan.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2003CheckBox;
            this.uceLan.Location = new System.Drawing.Point(17, 239);
            this.uceLan.Name = "uceLan";
            this.uceLan.Size = new System.Drawing.Size(110, 20);
            this.uceLan.TabIndex = 1;
            this.uceLan.Text = "Локальная сеть";
            // 
            // ugbServerSettings
            // 
            this.ugbServerSettings.BackColorInternal = System.Drawing.Color.Transparent;
            this.ugbServerSettings.Controls.Add(this.uteSqlTimeout);
            this.ugbServerSettings.Controls.Add(this.ulSqlTimeOut);
            this.ugbServerSettings.Controls.Add(this.uteDataBase);
            this.ugbServerSettings.Controls.Add(this.ulDataBase);
            this.ugbServerSettings.Controls.Add(this.uteSqlServer);
            this.ugbServerSettings.Controls.Add(this.ulSqlServer);
            this.ugbServerSettings.Controls.Add(this.uteServiceTimeout);
            this.ugbServerSettings.Controls.Add(this.ulServiceTimeOut);
            this.ugbServerSettings.Controls.Add(this.uteAppServer);
            this.ugbServerSettings.Controls.Add(this.ulAppServer);
            this.ugbServerSettings.Location = new System.Drawing.Point(277, 3);
            this.ugbServerSettings.Name = "ugbServerSettings";
            this.ugbServerSettings.Size = new System.Drawing.Size(305, 162);
            this.ugbServerSettings.TabIndex = 1;
            this.ugbServerSettings.Text = "Настройки сервера";
            // 
            // uteSqlTimeout
            // 
            appearance7.BackColor = System.Drawing.Color.WhiteSmoke;
            this.uteSqlTimeout.Appearance = appearance7;
            this.uteSqlTimeout.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.uteSqlTimeout.Location = new System.Drawing.Point(142, 128);
            this.uteSqlTimeout.Name = "uteSqlTimeout";
            this.uteSqlTimeout.ShowOverflowIndicator = true;
            this.uteSqlTimeout.Size = new System.Drawing.Size(156, 21);
            this.uteSqlTimeout.TabIndex = 4;
            // 
            // ulSqlTimeOut
            // 
            this.ulSqlTimeOut.Location = new System.Drawing.Point(6, 131);
            this.ulSqlTimeOut.Name = "ulSqlTimeOut";
            this.ulSqlTimeOut.Size = new System.Drawing.Size(130, 23);
            this.ulSqlTimeOut.TabIndex = 10;
            this.ulSqlTimeOut.Text = "SQL таймаут";
            // 
            // uteDataBase
            // 
            appearance8.BackColor = System.Drawing.Color.WhiteSmoke;
            this.uteDataBase.Appearance = appearance8;
            this.uteDataBase.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.uteDataBase.Location = new System.Drawing.Point(142, 101);
            this.uteDataBase.Name = "uteDataBase";
            this.uteDataBase.ShowOverflowIndicator = true;
            this.uteDataBase.Size = new System.Drawing.Size(156, 21);
            this.uteDataBase.TabIndex = 3;
            // 
            // ulDataBase
            // 
            this.ulDataBase.Location = new System.Drawing.Point(6, 104);
            this.ulDataBase.Name = "ulDataBase";
            this.ulDataBase.Size = new System.Drawing.Size(130, 23);
            this.ulDataBase.TabIndex = 8;
            this.ulDataBase.Text = "База данных";
            // 
            // uteSqlServer
            // 
            appearance9.BackColor = System.Drawing.Color.WhiteSmoke;
            this.uteSqlServer.Appearance = appearance9;
            this.uteSqlServer.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.uteSqlServer.Location = new System.Drawing.Point(142, 74);
            this.uteSqlServer.Name = "uteSqlServer";
            this.uteSqlServer.ShowOverflowIndicator = true;
            this.uteSqlServer.Size = new System.Drawing.Size(156, 21);
            this.uteSqlServer.TabIndex = 2;
            // 
            // ulSqlServer
            // 
            this.ulSqlServer.Location = new System.Drawing.Point(6, 77);
            this.ulSqlServer.Name = "ulSqlServer";
            this.ulSqlServer.Size = new System.Drawing.Size(130, 23);
            this.ulSqlServer.TabIndex = 6;
            this.ulSqlServer.Text = "SQL сервер";
            // 
            // uteServiceTimeout
            // 
            appearance10.BackColor = System.Drawing.Color.WhiteSmoke;
            this.uteServiceTimeout.Appearance = appearance10;
            this.uteServiceTimeout.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.uteServiceTimeout.Location = new System.Drawing.Point(142, 47);
            this.uteServiceTimeout.Name = "uteServiceTimeout";
            this.uteServiceTimeout.ShowOverflowIndicator = true;
            this.uteServiceTimeout.Size = new System.Drawing.Size(156, 21);
            this.uteServiceTimeout.TabIndex = 1;
            // 
            // ulServiceTimeOut
            // 
            this.ulServiceTimeOut.Location = new System.Drawing.Point(6, 47);
            this.ulServiceTimeOut.Name = "ulServiceTimeOut";
            this.ulServiceTimeOut.Size = new System.Drawing.Size(130, 23);
            this.ulServiceTimeOut.TabIndex = 4;
            this.ulServiceTimeOut.Text = "Таймаут сервиса";
            // 
            // uteAppServer
            // 
            appearance11.BackColor = System.Drawing.Color.WhiteSmoke;
            this.uteAppServer.Appearance = appearance11;
            this.uteAppServer.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.uteAppServer.Location = new System.Drawing.Point(142, 20);
            this.uteAppServer.Name = "uteAppServer";
            this.uteAppServer.ShowOverflowIndicator = true;
            this.uteAppServer.Size = new System.Drawing.Size(156, 21);
            this.uteAppServer.TabIndex = 0;
            // 
            // ulAppServer
            // 
            this.ulAppServer.Location = new System.Drawing.Point(6, 20);
            this.ulAppServer.Name = "ulAppServer";
            this.ulAppServer.Size = new System.Drawing.Size(130, 23);
            this.ulAppServer.TabIndex = 0;
            this.ulAppServer.Text = "Сервер приложений";
            // 
            // ugbCaching
            // 
            this.ugbCaching.BackColorInternal = System.Drawing.Color.Transparent;
            this.ugbCaching.Controls.Add(this.uceCompressPrimary);
            this.ugbCaching.Controls.Add(this.uceRefreshDocList);
            this.ugbCaching.Controls.Add(this.uceForceComplexSettings);
            this.ugbCaching.Controls.Add(this.uceForceDates);
            this.ugbCaching.Controls.Add(this.ubUpdateDictionary);
            this.ugbCaching.Controls.Add(this.uceForceToolbar);
            this.ugbCaching.Controls.Add(this.uceForceDocumentSchema);
            this.ugbCaching.Controls.Add(this.uceForceNode);
            this.ugbCaching.Location = new System.Drawing.Point(10, 3);
            this.ugbCaching.Name = "ugbCaching";
            this.ugbCaching.Size = new System.Drawing.Size(261, 230);
            this.ugbCaching.TabIndex = 0;
            this.ugbCaching.Text = "Параметры обновления";
            // 
            // uceCompressPrimary
            // 
            this.uceCompressPrimary.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2003CheckBox;
            this.uceCompressPrimary.Location = new System.Drawing.Point(7, 167);
            this.uceCompressPrimary.Name = "uceCompressPrimary";
            this.uceCompressPrimary.Size = new System.Drawing.Size(240, 20);
            this.uceCompressPrimary.TabIndex = 6;
            this.uceCompressPrimary.Text = "Сжимать первичные документы";
            // 
            // uceRefreshDocList
            // 
            this.uceRefreshDocList.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2003CheckBox;
            this.uceRefreshDocList.Location = new System.Drawing.Point(7, 92);
            this.uceRefreshDocList.Name = "uceRefreshDocList";
            this.uceRefreshDocList.Size = new System.Drawing.Size(240, 20);
            this.uceRefreshDocList.TabIndex = 3;
            this.uceRefreshDocList.Text = "Обновлять список документов";
            // 
            // uceForceComplexSettings
            // 
            this.uceForceComplexSettings.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2003CheckBox;
            this.uceForceComplexSettings.Location = new System.Drawing.Point(7, 142);
            this.uceForceComplexSettings.Name = "uceForceComplexSettings";
            this.uceForceComplexSettings.Size = new System.Drawing.Size(240, 20);
            this.uceForceComplexSettings.TabIndex = 5;
            this.uceForceComplexSettings.Text = "Синхронизировать настройки комплекса";
            // 
            // uceForceDates
            // 
            this.uceForceDates.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2003CheckBox;
            this.uceForceDates.Location = new System.Drawing.Point(7, 117);
            this.uceForceDates.Name = "uceForceDates";
            this.uceForceDates.Size = new System.Drawing.Size(230, 20);
            this.uceForceDates.TabIndex = 4;
            this.uceForceDates.Text = "Синхронизировать расчетный период";
            // 
            // ubUpdateDictionary
            // 
            this.ubUpdateDictionary.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.ubUpdateDictionary.Location = new System.Drawing.Point(7, 197);
            this.ubUpdateDictionary.Name = "ubUpdateDictionary";
            this.ubUpdateDictionary.Size = new System.Drawing.Size(166, 23);
            this.ubUpdateDictionary.TabIndex = 7;
            this.ubUpdateDictionary.Text = "Обновить справочники";
            this.ubUpdateDictionary.Click += new System.EventHandler(this.ubUpdateDictionary_Click);
            // 
            // uceForceToolbar
            // 
            this.uceForceToolbar.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2003CheckBox;
            this.uceForceToolbar.Location = new System.Drawing.Point(7, 67);
            this.uceForceToolbar.Name = "uceForceToolbar";
            this.uceForceToolbar.Size = new System.Drawing.Size(223, 20);
            this.uceForceToolbar.TabIndex = 2;
            this.uceForceToolbar.Text = "Обновлять панель инструментов";
            // 
            // uceForceDocumentSchema
            // 
            this.uceForceDocumentSchema.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2003CheckBox;
            this.uceForceDocumentSchema.Location = new System.Drawing.Point(7, 42);
            this.uceForceDocumentSchema.Name = "uceForceDocumentSchema";
            this.uceForceDocumentSchema.Size = new System.Drawing.Size(223, 20);
            this.uceForceDocumentSchema.TabIndex = 1;
            this.uceForceDocumentSchema.Text = "Обновлять структуру документов";
            // 
            // uceForceNode
            // 
            this.uceForceNode.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2003CheckBox;
            this.uceForceNode.Location = new System.Drawing.Point(7, 17);
            this.uceForceNode.Name = "uceForceNode";
            this.uceForceNode.Size = new System.Drawing.Size(223, 20);
            this.uceForceNode.TabIndex = 0;
            this.uceForceNode.Text = "Обновлять узлы навигатора";
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.ugbLogging);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(594, 268);
            // 
            // ugbLogging
            // 
            this.ugbLogging.BackColorInternal = System.Drawing.Color.Transparent;
            this.ugbLogging.Controls.Add(this.logCopyButton);
            this.ugbLogging.Controls.Add(this.uosLogging);
            this.ugbLogging.Controls.Add(this.ubShowLog);
            this.ugbLogging.Location = new System.Drawing.Point(10, 3);
            this.ugbLogging.Name = "ugbLogging";
            this.ugbLogging.Size = new System.Drawing.Size(261, 230);
            this.ugbLogging.TabIndex = 1;
            this.ugbLogging.Text = "Ведение логов";
            // 
            // logCopyButton
            // 
            this.logCopyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.logCopyButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.logCopyButton.Location = new System.Drawing.Point(6, 201);
            this.logCopyButton.Name = "logCopyButton";
            this.logCopyButton.Size = new System.Drawing.Size(132, 23);
            this.logCopyButton.TabIndex = 2;
            this.logCopyButton.Text = "Копировать лог ...";
            this.logCopyButton.Click += new System.EventHandler(this.logCopyButton_Click);
            // 
            // uosLogging
            // 
            this.uosLogging.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.uosLogging.GlyphStyle = Infragistics.Win.GlyphStyle.Circle;
            valueListItem1.DataValue = "OFF";
            valueListItem1.DisplayText = "Отключить протоколирование";
            valueListItem2.DataValue = "ERROR";
            valueListItem2.DisplayText = "Протоколировать ошибки";
            valueListItem3.DataValue = "DEBUG";
            valueListItem3.DisplayText = "Полное протоколирование";
            this.uosLogging.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2,
            valueListItem3});
            this.uosLogging.ItemSpacingVertical = 5;
            this.uosLogging.Location = new System.Drawing.Point(6, 19);
            this.uosLogging.Name = "uosLogging";
            this.uosLogging.Size = new System.Drawing.Size(249, 66);
            this.uosLogging.TabIndex = 0;
            this.uosLogging.TextIndentation = 5;
            this.uosLogging.UseMnemonics = true;
            // 
            // ubShowLog
            // 
            this.ubShowLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubShowLog.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.ubShowLog.Location = new System.Drawing.Point(6, 172);
            this.ubShowLog.Name = "ubShowLog";
            this.ubShowLog.Size = new System.Drawing.Size(132, 23);
            this.ubShowLog.TabIndex = 1;
            this.ubShowLog.Text = "Просмотреть лог";
            this.ubShowLog.Click += new System.EventHandler(this.ubShowLog_Click);
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            this.ultraTabPageControl4.Size = new System.Drawing.Size(594, 268);
            // 
            // utcSettings
            // 
            this.utcSettings.Controls.Add(this.ultraTabPageControl1);
            this.utcSettings.Controls.Add(this.ultraTabPageControl2);
            this.utcSettings.Controls.Add(this.ultraTabPageControl3);
            this.utcSettings.Controls.Add(this.ultraTabPageControl4);
            this.utcSettings.Controls.Add(this.ultraTabSharedControlsPage1);
            this.utcSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.utcSettings.Location = new System.Drawing.Point(0, 0);
            this.utcSettings.Name = "utcSettings";
            this.utcSettings.SharedControls.AddRange(new System.Windows.Forms.Control[] {
            this.showLocalCheckBox});
            this.utcSettings.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.utcSettings.Size = new System.Drawing.Size(596, 289);
            this.utcSettings.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.VisualStudio2005Lower;
            this.utcSettings.TabIndex = 0;
            ultraTab2.TabPage = this.ultraTabPageControl1;
            ultraTab2.Text = "Настройки комплекса";
            ultraTab3.TabPage = this.ultraTabPageControl2;
            ultraTab3.Text = "Системные настройки";
            ultraTab4.TabPage = this.ultraTabPageControl3;
            ultraTab4.Text = "Настройки протоколирования";
            ultraTab5.TabPage = this.ultraTabPageControl4;
            ultraTab5.Text = "Дополнительные настройки";
            ultraTab5.Visible = false;
            this.utcSettings.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5});
            this.utcSettings.ViewStyle = Infragistics.Win.UltraWinTabControl.ViewStyle.VisualStudio2005;
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Controls.Add(this.showLocalCheckBox);
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(594, 268);
            // 
            // ubOK
            // 
            this.ubOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubOK.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.ubOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ubOK.Location = new System.Drawing.Point(428, 302);
            this.ubOK.Name = "ubOK";
            this.ubOK.Size = new System.Drawing.Size(75, 23);
            this.ubOK.TabIndex = 3;
            this.ubOK.Text = "ОК";
            this.ubOK.Click += new System.EventHandler(this.ubOK_Click);
            // 
            // ubCancel
            // 
            this.ubCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubCancel.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.ubCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ubCancel.Location = new System.Drawing.Point(509, 302);
            this.ubCancel.Name = "ubCancel";
            this.ubCancel.Size = new System.Drawing.Size(75, 23);
            this.ubCancel.TabIndex = 4;
            this.ubCancel.Text = "Отмена";
            this.ubCancel.Click += new System.EventHandler(this.ubCancel_Click);
            // 
            // ubTemporaryFiles
            // 
            this.ubTemporaryFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubTemporaryFiles.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.ubTemporaryFiles.Location = new System.Drawing.Point(11, 302);
            this.ubTemporaryFiles.Name = "ubTemporaryFiles";
            this.ubTemporaryFiles.Size = new System.Drawing.Size(102, 23);
            this.ubTemporaryFiles.TabIndex = 1;
            this.ubTemporaryFiles.Text = "Менеджер кэша";
            this.ubTemporaryFiles.Click += new System.EventHandler(this.ubTemporaryFiles_Click);
            // 
            // registerButton
            // 
            this.registerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.registerButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.registerButton.Location = new System.Drawing.Point(118, 302);
            this.registerButton.Name = "registerButton";
            this.registerButton.Size = new System.Drawing.Size(102, 23);
            this.registerButton.TabIndex = 2;
            this.registerButton.Text = "Регистрация dll";
            this.registerButton.Click += new System.EventHandler(this.registerButton_Click);
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraGroupBox1.Controls.Add(this.ultraButton1);
            this.ultraGroupBox1.Controls.Add(this.ultraButton2);
            this.ultraGroupBox1.Controls.Add(this.ultraTextEditor1);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel2);
            this.ultraGroupBox1.Controls.Add(this.ultraButton3);
            this.ultraGroupBox1.Controls.Add(this.ultraDateTimeEditor1);
            this.ultraGroupBox1.Controls.Add(this.ultraComboEditor1);
            this.ultraGroupBox1.Controls.Add(this.ultraDateTimeEditor2);
            this.ultraGroupBox1.Controls.Add(this.ultraDateTimeEditor3);
            this.ultraGroupBox1.Controls.Add(this.ultraCheckEditor2);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel3);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel4);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel5);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel6);
            this.ultraGroupBox1.Location = new System.Drawing.Point(10, 3);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(573, 195);
            this.ultraGroupBox1.TabIndex = 0;
            this.ultraGroupBox1.Text = "Расчетный период";
            // 
            // ultraButton1
            // 
            this.ultraButton1.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.ultraButton1.Location = new System.Drawing.Point(309, 166);
            this.ultraButton1.Name = "ultraButton1";
            this.ultraButton1.Size = new System.Drawing.Size(126, 23);
            this.ultraButton1.TabIndex = 11;
            this.ultraButton1.Text = "Обновить с сервера";
            // 
            // ultraButton2
            // 
            this.ultraButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraButton2.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.ultraButton2.Location = new System.Drawing.Point(530, 19);
            this.ultraButton2.Name = "ultraButton2";
            this.ultraButton2.Size = new System.Drawing.Size(30, 23);
            this.ultraButton2.TabIndex = 10;
            this.ultraButton2.Text = "...";
            // 
            // ultraTextEditor1
            // 
            appearance12.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ultraTextEditor1.Appearance = appearance12;
            this.ultraTextEditor1.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.ultraTextEditor1.Location = new System.Drawing.Point(399, 20);
            this.ultraTextEditor1.Name = "ultraTextEditor1";
            this.ultraTextEditor1.ShowOverflowIndicator = true;
            this.ultraTextEditor1.Size = new System.Drawing.Size(130, 21);
            this.ultraTextEditor1.TabIndex = 8;
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.Location = new System.Drawing.Point(235, 25);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(158, 19);
            this.ultraLabel2.TabIndex = 7;
            this.ultraLabel2.Text = "Лицевой счет по умолчанию";
            // 
            // ultraButton3
            // 
            this.ultraButton3.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.ultraButton3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ultraButton3.Location = new System.Drawing.Point(441, 166);
            this.ultraButton3.Name = "ultraButton3";
            this.ultraButton3.Size = new System.Drawing.Size(126, 23);
            this.ultraButton3.TabIndex = 6;
            this.ultraButton3.Text = "Записать на сервер";
            // 
            // ultraDateTimeEditor1
            // 
            appearance13.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ultraDateTimeEditor1.Appearance = appearance13;
            this.ultraDateTimeEditor1.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.ultraDateTimeEditor1.Location = new System.Drawing.Point(112, 20);
            this.ultraDateTimeEditor1.Name = "ultraDateTimeEditor1";
            this.ultraDateTimeEditor1.Size = new System.Drawing.Size(97, 21);
            this.ultraDateTimeEditor1.TabIndex = 1;
            // 
            // ultraComboEditor1
            // 
            appearance14.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ultraComboEditor1.Appearance = appearance14;
            this.ultraComboEditor1.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.ultraComboEditor1.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.ultraComboEditor1.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.ultraComboEditor1.Location = new System.Drawing.Point(113, 106);
            this.ultraComboEditor1.Name = "ultraComboEditor1";
            this.ultraComboEditor1.ShowOverflowIndicator = true;
            this.ultraComboEditor1.Size = new System.Drawing.Size(96, 21);
            this.ultraComboEditor1.TabIndex = 4;
            // 
            // ultraDateTimeEditor2
            // 
            appearance15.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ultraDateTimeEditor2.Appearance = appearance15;
            this.ultraDateTimeEditor2.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.ultraDateTimeEditor2.Location = new System.Drawing.Point(112, 78);
            this.ultraDateTimeEditor2.Name = "ultraDateTimeEditor2";
            this.ultraDateTimeEditor2.Size = new System.Drawing.Size(97, 21);
            this.ultraDateTimeEditor2.TabIndex = 3;
            // 
            // ultraDateTimeEditor3
            // 
            appearance16.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ultraDateTimeEditor3.Appearance = appearance16;
            this.ultraDateTimeEditor3.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.ultraDateTimeEditor3.Location = new System.Drawing.Point(112, 49);
            this.ultraDateTimeEditor3.Name = "ultraDateTimeEditor3";
            this.ultraDateTimeEditor3.Size = new System.Drawing.Size(97, 21);
            this.ultraDateTimeEditor3.TabIndex = 2;
            // 
            // ultraCheckEditor2
            // 
            this.ultraCheckEditor2.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2003CheckBox;
            this.ultraCheckEditor2.Location = new System.Drawing.Point(7, 141);
            this.ultraCheckEditor2.Name = "ultraCheckEditor2";
            this.ultraCheckEditor2.Size = new System.Drawing.Size(224, 20);
            this.ultraCheckEditor2.TabIndex = 5;
            this.ultraCheckEditor2.Text = "Менять расчетную дату каждый день";
            // 
            // ultraLabel3
            // 
            this.ultraLabel3.Location = new System.Drawing.Point(6, 111);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(100, 23);
            this.ultraLabel3.TabIndex = 3;
            this.ultraLabel3.Text = "Показывать за";
            // 
            // ultraLabel4
            // 
            this.ultraLabel4.Location = new System.Drawing.Point(6, 82);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new System.Drawing.Size(100, 23);
            this.ultraLabel4.TabIndex = 2;
            this.ultraLabel4.Text = "Конец периода";
            // 
            // ultraLabel5
            // 
            this.ultraLabel5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.ultraLabel5.Location = new System.Drawing.Point(6, 53);
            this.ultraLabel5.Name = "ultraLabel5";
            this.ultraLabel5.Size = new System.Drawing.Size(100, 23);
            this.ultraLabel5.TabIndex = 1;
            this.ultraLabel5.Text = "Начало периода";
            // 
            // ultraLabel6
            // 
            this.ultraLabel6.Location = new System.Drawing.Point(6, 24);
            this.ultraLabel6.Name = "ultraLabel6";
            this.ultraLabel6.Size = new System.Drawing.Size(100, 23);
            this.ultraLabel6.TabIndex = 0;
            this.ultraLabel6.Text = "Расчетная дата";
            // 
            // openReaderDllDialog
            // 
            this.openReaderDllDialog.FileName = "BPKnlApi.dll";
            this.openReaderDllDialog.Filter = "АПС Ридер DLL|BPKnlApi.dll";
            this.openReaderDllDialog.ShowReadOnly = true;
            // 
            // FormSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(596, 337);
            this.Controls.Add(this.registerButton);
            this.Controls.Add(this.ubTemporaryFiles);
            this.Controls.Add(this.ubOK);
            this.Controls.Add(this.ubCancel);
            this.Controls.Add(this.utcSettings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "FormSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Настройки";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSettings_FormClosing);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormSettings_KeyUp);
            this.Load += new System.EventHandler(this.FormSettings_Load);
            this.ultraTabPageControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugbCountPeriod)).EndInit();
            this.ugbCountPeriod.ResumeLayout(false);
            this.ugbCountPeriod.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.personalAccountEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udteCurrent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uceShowFor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udteEnd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udteBegin)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            this.ultraTabPageControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            this.ultraGroupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.readerDllPath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugbServerSettings)).EndInit();
            this.ugbServerSettings.ResumeLayout(false);
            this.ugbServerSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uteSqlTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteDataBase)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteSqlServer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteServiceTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteAppServer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugbCaching)).EndInit();
            this.ugbCaching.ResumeLayout(false);
            this.ultraTabPageControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugbLogging)).EndInit();
            this.ugbLogging.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uosLogging)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.utcSettings)).EndInit();
            this.utcSettings.ResumeLayout(false);
            this.ultraTabSharedControlsPage1.ResumeLayout(false);
            this.ultraTabSharedControlsPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ultraGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDateTimeEditor1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraComboEditor1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDateTimeEditor2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDateTimeEditor3)).EndInit();
            this.ResumeLayout(false);

		}
	}
}

/*
 * Runs the login dialog that gathers a user name, password and server addresses, copies them into
 * SmartClientSettings and asks LoginManager to test the connection. On load it logs the version,
 * shows build info in the status bar and fills the editors from saved settings. OK, or Return in
 * any of the five editors, applies the input, runs the test, and then closes with an OK result,
 * reports an error or offers offline work. The closing handler ends the process whenever
 * DialogResult is not OK, so every success path sets DialogResult before Close. The Parameters
 * button resizes the form to reveal or hide the server group.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

using LanvoNo.SmartBudget.KSCommon;


namespace LanvoNo.SmartBudget.Forms
{
	public class FormLogin : Form
	{
		private System.ComponentModel.IContainer components = null;
		private Infragistics.Win.Misc.UltraGroupBox ugbUser;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox upbUserName;
		/// <summary>
		/// Holds the three server editors; like ubSettings and ubUpdate they start with TabStop
		/// false, and ubParametrs_Click turns tab stops on only while the form is expanded.
		/// </summary>
		private Infragistics.Win.Misc.UltraGroupBox ugbServer;
		private Infragistics.Win.UltraWinStatusBar.UltraStatusBar usbLogin;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor utePassword;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor uteUserName;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox upbPassword;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor uteDataBase;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor uteSqlServer;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor uteAppServer;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox upbDataBase;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox upbSqlServer;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox upbAppServer;
		private Infragistics.Win.Misc.UltraButton ubCancel;
		private Infragistics.Win.Misc.UltraButton ubOK;
		private Infragistics.Win.Misc.UltraButton ubSettings;
		private Infragistics.Win.Misc.UltraButton ubParametrs;
		private Infragistics.Win.Misc.UltraButton ubUpdate;

		public FormLogin()
		{
			// Subscribed before InitializeComponent, so TextureBrush paints the logo and title on
			// every repaint under the child controls.
			Paint += this.TextureBrush;
			InitializeComponent();
		}

		#region Обработчики событий формы и контролов

		private void FormLogin_Load(object sender, EventArgs e)
		{
			ClientLogger.Debug(string.Format("Версия программы: {0}", Application.ProductVersion));
			ClientLogger.Debug("Запуск программы, загрузка формы логина...");
			// The status bar is filled first, then ShowSettings overwrites the designer's sample
			// editor texts with the saved values.
			SetStatusbarMessage();
			ShowSettings();
			Utils.ClearProtocolsDirectory();
		}

		private void ubSettings_Click(object sender, EventArgs e)
		{
			ClientLogger.Debug("Вызов формы настроек.");

			// Typed edits are stored in SmartClientSettings before the settings dialog opens; the
			// editors are reloaded only when that dialog returns OK.
			ApplyInputData();

			try
			{
				FormSettings frm = new FormSettings(true);
				DialogResult dr = frm.ShowDialog();
				if (dr == DialogResult.OK)
				{
					ShowSettings();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Ошибка при работе с формой настроек.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				ClientLogger.Error("Ошибка при работе с формой настроек.", ex);
			}
			ClientLogger.Debug("Закрываем форму настроек.");
		}		

		private void ubCancel_Click(object sender, EventArgs e)
		{
			// ubCancel carries DialogResult.Cancel, so the closing handler saves settings and ends
			// the process.
			Application.Exit();
		}

		private void ubOK_Click(object sender, EventArgs e)
		{
			ClientLogger.Debug("Нажатие ОК. Пытаемся подключиться к БД.");

			ApplyInputData();

			Cursor.Current = Cursors.WaitCursor;
			LoginResult res = LoginManager.TestConnection();
			Cursor.Current = Cursors.Default;

			// A reachable web service with Success authorizes and closes, and LoginError keeps the
			// form open after a message; any other SQL result, or an unreachable web service,
			// falls through to the offline check below.
			if (res.WebServiceAccessible)
			{
				ClientLogger.Debug("Web-сервис доступен");

				if (res.SqlConnectResult == SqlConnectResult.Success)
				{
					ClientLogger.Debug("Аутентификация пользователя прошла успешно. Открываем форму навигатора.");
					// Must precede Close, otherwise FormLogin_FormClosing sees a non-OK result and
					// exits the process.
					DialogResult = DialogResult.OK;
					Utils.ReorderChache();
					SmartClientSettings.Authorized = true;					
					Close();
					return;
				}
				else if (res.SqlConnectResult == SqlConnectResult.LoginError)
				{
					ClientLogger.Debug("Ошибка аутентификации пользователя.");
					MessageBox.Show("Неверное имя пользователя или пароль", "Отказ соединения", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
			}

			// Offline work is offered only when the test allows it, and the prompt names whichever
			// link failed.
			if(res.AllowOffline)
			{
				ClientLogger.Debug("Доступна возможность работы в отсоединенном режиме. Предлагаем пользователя перейти в него.");

				DialogResult dr;
				if (res.WebServiceAccessible)
				{
                    // A trailing line break is added only for a non-empty message: "Timeout"
                    // becomes "Timeout\r\n", while an empty message adds nothing and leaves no
                    // extra blank line.
                    string em = string.IsNullOrEmpty(res.SqlConnectErrorMessage) ? "" : string.Format("{0}\r\n", res.SqlConnectErrorMessage);
                    dr = MessageBox.Show(string.Format("Не удалось установить соединение с SQL-сервером.\r\n{0}" +
                        "\r\nРаботать в автономном режиме?", em), "Отказ соединения",
						MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				}
				else
				{
					dr = MessageBox.Show(string.Format("Не удалось установить соединение с web-сервисом.\r\n\r\nРаботать в автономном режиме?"), "Отказ соединения",
						MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				}

				if (dr == DialogResult.Yes)
				{
					ClientLogger.Debug("Запуск в отсоединеном режиме. Открываем окно навигатора.");
					// The object manager is switched to the offline database before the form
					// closes with OK, so it is already in that state after the dialog returns.
					KSCommon.ObjectManager.State = ObjectManagerState.OfflineDatabase;
					
					DialogResult = DialogResult.OK;
					SmartClientSettings.Authorized = true;
					Close();
				}
				else
				{
					// Declining leaves the dialog open, so the user can change input and press OK
					// again.
					ClientLogger.Debug("Пользователь отказался от работы в отсоединенном режиме.");
				}
			}
			else
			{
				// Without offline work the message is plain: the SQL error text when the service
				// answered, otherwise the service's own access error text.
				if (res.WebServiceAccessible)
				{
					ClientLogger.Debug("Ошибка соединения с SQL-сервером.");
					MessageBox.Show(string.Format("Не удалось установить соединение с SQL-сервером.\r\n{0}", res.SqlConnectErrorMessage),
						"Отказ соединения", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				else
				{
					ClientLogger.Debug("Ошибка соединения с web-сервисом.");
					MessageBox.Show(res.WebServiceAccessErrorMessage,	"Отказ соединения", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
		}

		#endregion

		#region Вспомогательные функции
	
		/// <summary>
		/// Copies four settings into the editors; the password editor is never filled from
		/// settings, and errors are logged rather than shown.
		/// </summary>
		private void ShowSettings()
		{
			ClientLogger.Debug("Отображение настроек программы в форму логина.");
			try
			{
				uteUserName.Text = SmartClientSettings.UserName;
				uteSqlServer.Text = SmartClientSettings.SqlServer;
				uteDataBase.Text = SmartClientSettings.DataBase;
				uteAppServer.Text = SmartClientSettings.AppServer;
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка при простановке настроек в форму логина.", ex);
			}
		}	

		private void SetStatusbarMessage()
		{
			ClientLogger.Debug("Вывод инфы в статусбар.");
			try
			{
				// Builds "version от date/time" from the product version and the last write time
				// of SmartBudget.exe in the startup folder, and writes it to the only status panel
				// created in InitializeComponent.
				FileInfo fi = new FileInfo(Path.Combine(Application.StartupPath, "SmartBudget.exe"));
				string buildInfo = string.Format("{0} от {1}/{2}", Application.ProductVersion,
					fi.LastWriteTime.ToShortDateString(), fi.LastWriteTime.ToShortTimeString());
				usbLogin.Panels[0].Text = buildInfo;
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка при отображении статусбара", ex);
			}
		}

		private void ubUpdate_Click(object sender, EventArgs e)
		{
			FormUpdate frm = new FormUpdate();
			frm.ShowDialog();
		}

		/// <summary>
		/// Запись введенных польователем параметров в настройки SmartClient-а
		/// </summary>
		private void ApplyInputData()
		{
			try
			{
				// The application server address and the password are stored as typed, while the
				// SQL server, database and user name are trimmed.
				SmartClientSettings.AppServer = uteAppServer.Text;
				SmartClientSettings.SqlServer = uteSqlServer.Text.Trim();
				SmartClientSettings.DataBase = uteDataBase.Text.Trim();
				SmartClientSettings.UserName = uteUserName.Text.Trim();
				SmartClientSettings.Password = utePassword.Text;
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка записи введеных данных в SmartClientSettings", ex);
			}
		}

		private void FormLogin_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing without an OK result, whether by the Close button, the title bar or a failed
			// login, saves settings with false and ends the whole application. The success paths
			// therefore must set DialogResult before calling Close. Environment.Exit, not
			// Application.Exit: under Mono that raises FormClosing here again without end.
			if (DialogResult != DialogResult.OK)
			{
				SmartClientSettings.Save(false);
				Environment.Exit(0);
			}
		}

		#endregion

		private void ubParametrs_Click(object sender, EventArgs e)
		{
			// Tag serves as the toggle flag, with null meaning collapsed. Expanded height reaches
			// below ubSettings: 274 + 20 + 20 + 35 = 349 with designer sizes; collapsed height
			// stops below ubParametrs: 146 + 20 + 20 + 35 = 221.
			if (ubParametrs.Tag == null)
			{
				this.Height = ubSettings.Top + ubSettings.Height + usbLogin.Height + 35;
				ubParametrs.Tag = true;
				ubSettings.TabStop = true;
				uteAppServer.TabStop = true;
				uteSqlServer.TabStop = true;
				uteDataBase.TabStop = true;
			}
			else
			{
				this.Height = ubParametrs.Top + ubParametrs.Height + usbLogin.Height + 35;
				ubParametrs.Tag = null;
				ubSettings.TabStop = false;
				uteAppServer.TabStop = false;
				uteSqlServer.TabStop = false;
				uteDataBase.TabStop = false;
			}
		}

		/// <summary>
		/// Draws the logo at its natural size at the origin, then centres ComplexName horizontally
		/// across the form width and vertically within the logo height. A form 410 wide with text
		/// 210 wide gives w = 100. The black copy is drawn 2 pixels down and right first, so the
		/// white text on top appears shadowed.
		/// </summary>
		public void TextureBrush(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Image image1 = Properties.Resources.upbLogo1_Image;
			GraphicsUnit units = GraphicsUnit.Pixel;
			int imageWidth = image1.Width;
			int imageHeight = image1.Height;
			Rectangle destRect = new Rectangle(0, 0, imageWidth, imageHeight);
			ImageAttributes attr = new ImageAttributes();
			g.DrawImage(image1, destRect, 0, 0, imageWidth, imageHeight, units, attr);
			Font font1 = new Font("Tahoma", 25, FontStyle.Bold);
			SolidBrush brushB = new SolidBrush(Color.Black);
			int w = (this.Width - (int)g.MeasureString(SmartClientSettings.ComplexName, font1).Width) / 2;
			int h = (imageHeight - (int)g.MeasureString(SmartClientSettings.ComplexName, font1).Height) / 2;
			g.DrawString(SmartClientSettings.ComplexName, font1, brushB, w + 2, h + 2);
			SolidBrush brush = new SolidBrush(Color.White);
			g.DrawString(SmartClientSettings.ComplexName, font1, brush, w, h);
			brush.Dispose();
			brushB.Dispose();
			font1.Dispose();
			attr.Dispose();
			image1.Dispose();
		}

		/// <summary>
		/// Shared by all five editors; Return calls the OK handler directly with null arguments,
		/// which ubOK_Click never reads.
		/// </summary>
		private void uteUserName_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				ubOK_Click(null, null);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// The client height of 190 leaves the server group (top 186) and the settings and update
		/// buttons (tops 274 and 249) outside the visible area until ubParametrs enlarges the form.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLogin));
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			this.ugbUser = new Infragistics.Win.Misc.UltraGroupBox();
			this.utePassword = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.uteUserName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.upbPassword = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.upbUserName = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.ugbServer = new Infragistics.Win.Misc.UltraGroupBox();
			this.uteDataBase = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.uteSqlServer = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.uteAppServer = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.upbDataBase = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.upbSqlServer = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.upbAppServer = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.usbLogin = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
			this.ubCancel = new Infragistics.Win.Misc.UltraButton();
			this.ubOK = new Infragistics.Win.Misc.UltraButton();
			this.ubSettings = new Infragistics.Win.Misc.UltraButton();
			this.ubParametrs = new Infragistics.Win.Misc.UltraButton();
			this.ubUpdate = new Infragistics.Win.Misc.UltraButton();
			((System.ComponentModel.ISupportInitialize)(this.ugbUser)).BeginInit();
			this.ugbUser.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.utePassword)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uteUserName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ugbServer)).BeginInit();
			this.ugbServer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uteDataBase)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uteSqlServer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uteAppServer)).BeginInit();
			this.SuspendLayout();
			// 
			// ugbUser
			// 
			this.ugbUser.Controls.Add(this.utePassword);
			this.ugbUser.Controls.Add(this.uteUserName);
			this.ugbUser.Controls.Add(this.upbPassword);
			this.ugbUser.Controls.Add(this.upbUserName);
			this.ugbUser.Location = new System.Drawing.Point(10, 86);
			this.ugbUser.Name = "ugbUser";
			this.ugbUser.Size = new System.Drawing.Size(295, 80);
			this.ugbUser.TabIndex = 3;
			this.ugbUser.Text = "Пользователь";
			// 
			// utePassword
			// 
			this.utePassword.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2003;
			this.utePassword.Location = new System.Drawing.Point(33, 52);
			this.utePassword.Name = "utePassword";
			this.utePassword.PasswordChar = '*';
			this.utePassword.ShowOverflowIndicator = true;
			this.utePassword.Size = new System.Drawing.Size(255, 21);
			this.utePassword.TabIndex = 1;
			this.utePassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uteUserName_KeyDown);
			// 
			// uteUserName
			// 
			this.uteUserName.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2003;
			this.uteUserName.Location = new System.Drawing.Point(34, 23);
			this.uteUserName.Name = "uteUserName";
			this.uteUserName.ShowOverflowIndicator = true;
			this.uteUserName.Size = new System.Drawing.Size(255, 21);
			this.uteUserName.TabIndex = 0;
			this.uteUserName.Text = "user";
			this.uteUserName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uteUserName_KeyDown);
			// 
			// upbPassword
			// 
			this.upbPassword.BorderShadowColor = System.Drawing.Color.Empty;
			this.upbPassword.Image = resources.GetObject("upbPassword.Image");
			this.upbPassword.Location = new System.Drawing.Point(5, 46);
			this.upbPassword.Name = "upbPassword";
			this.upbPassword.Size = new System.Drawing.Size(23, 24);
			this.upbPassword.TabIndex = 3;
			// 
			// upbUserName
			// 
			this.upbUserName.BorderShadowColor = System.Drawing.Color.Empty;
			this.upbUserName.Image = resources.GetObject("upbUserName.Image");
			this.upbUserName.Location = new System.Drawing.Point(5, 16);
			this.upbUserName.Name = "upbUserName";
			this.upbUserName.Size = new System.Drawing.Size(23, 25);
			this.upbUserName.TabIndex = 2;
			// 
			// ugbServer
			// 
			this.ugbServer.Controls.Add(this.uteDataBase);
			this.ugbServer.Controls.Add(this.uteSqlServer);
			this.ugbServer.Controls.Add(this.uteAppServer);
			this.ugbServer.Controls.Add(this.upbDataBase);
			this.ugbServer.Controls.Add(this.upbSqlServer);
			this.ugbServer.Controls.Add(this.upbAppServer);
			this.ugbServer.Location = new System.Drawing.Point(10, 186);
			this.ugbServer.Name = "ugbServer";
			this.ugbServer.Size = new System.Drawing.Size(295, 110);
			this.ugbServer.TabIndex = 5;
			this.ugbServer.Text = "Сервер";
			// 
			// uteDataBase
			// 
			this.uteDataBase.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2003;
			this.uteDataBase.Location = new System.Drawing.Point(33, 81);
			this.uteDataBase.Name = "uteDataBase";
			this.uteDataBase.ShowOverflowIndicator = true;
			this.uteDataBase.Size = new System.Drawing.Size(255, 21);
			this.uteDataBase.TabIndex = 2;
			this.uteDataBase.TabStop = false;
			this.uteDataBase.Text = "smartbudget";
			this.uteDataBase.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.uteDataBase.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uteUserName_KeyDown);
			// 
			// uteSqlServer
			// 
			this.uteSqlServer.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2003;
			this.uteSqlServer.Location = new System.Drawing.Point(33, 52);
			this.uteSqlServer.Name = "uteSqlServer";
			this.uteSqlServer.ShowOverflowIndicator = true;
			this.uteSqlServer.Size = new System.Drawing.Size(255, 21);
			this.uteSqlServer.TabIndex = 1;
			this.uteSqlServer.TabStop = false;
			this.uteSqlServer.Text = "sqlhost.example\\main";
			this.uteSqlServer.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uteUserName_KeyDown);
			// 
			// uteAppServer
			// 
			this.uteAppServer.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2003;
			this.uteAppServer.Location = new System.Drawing.Point(33, 23);
			this.uteAppServer.Name = "uteAppServer";
			this.uteAppServer.ShowOverflowIndicator = true;
			this.uteAppServer.Size = new System.Drawing.Size(255, 21);
			this.uteAppServer.TabIndex = 0;
			this.uteAppServer.TabStop = false;
			this.uteAppServer.Text = "http:\\\\localhost:1428\\KSSmartService\\KSSmartService.asmx";
			this.uteAppServer.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uteUserName_KeyDown);
			// 
			// upbDataBase
			// 
			this.upbDataBase.BorderShadowColor = System.Drawing.Color.Empty;
			this.upbDataBase.Image = resources.GetObject("upbDataBase.Image");
			this.upbDataBase.Location = new System.Drawing.Point(5, 75);
			this.upbDataBase.Name = "upbDataBase";
			this.upbDataBase.Size = new System.Drawing.Size(23, 25);
			this.upbDataBase.TabIndex = 3;
			// 
			// upbSqlServer
			// 
			this.upbSqlServer.BorderShadowColor = System.Drawing.Color.Empty;
			this.upbSqlServer.Image = resources.GetObject("upbSqlServer.Image");
			this.upbSqlServer.Location = new System.Drawing.Point(5, 46);
			this.upbSqlServer.Name = "upbSqlServer";
			this.upbSqlServer.Size = new System.Drawing.Size(23, 24);
			this.upbSqlServer.TabIndex = 2;
			// 
			// upbAppServer
			// 
			this.upbAppServer.BorderShadowColor = System.Drawing.Color.Empty;
			this.upbAppServer.Image = resources.GetObject("upbAppServer.Image");
			this.upbAppServer.Location = new System.Drawing.Point(5, 16);
			this.upbAppServer.Name = "upbAppServer";
			this.upbAppServer.Size = new System.Drawing.Size(23, 25);
			this.upbAppServer.TabIndex = 1;
			// 
			// usbLogin
			// 
			this.usbLogin.Location = new System.Drawing.Point(0, 170);
			this.usbLogin.Name = "usbLogin";
			ultraStatusPanel1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
			this.usbLogin.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
				ultraStatusPanel1});
			this.usbLogin.Size = new System.Drawing.Size(404, 20);
			this.usbLogin.TabIndex = 2;
			this.usbLogin.Text = "ultraStatusBar1";
			this.usbLogin.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.VisualStudio2005;
			// 
			// ubCancel
			// 
			this.ubCancel.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
			this.ubCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ubCancel.Location = new System.Drawing.Point(315, 120);
			this.ubCancel.Name = "ubCancel";
			this.ubCancel.Size = new System.Drawing.Size(80, 20);
			this.ubCancel.TabIndex = 1;
			this.ubCancel.Text = "Закрыть";
			this.ubCancel.Click += new System.EventHandler(this.ubCancel_Click);
			// 
			// ubOK
			// 
			this.ubOK.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
			this.ubOK.Location = new System.Drawing.Point(315, 94);
			this.ubOK.Name = "ubOK";
			this.ubOK.Size = new System.Drawing.Size(80, 20);
			this.ubOK.TabIndex = 0;
			this.ubOK.Text = "OK";
			this.ubOK.Click += new System.EventHandler(this.ubOK_Click);
			// 
			// ubSettings
			// 
			this.ubSettings.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
			this.ubSettings.Location = new System.Drawing.Point(315, 274);
			this.ubSettings.Name = "ubSettings";
			this.ubSettings.Size = new System.Drawing.Size(80, 20);
			this.ubSettings.TabIndex = 4;
			this.ubSettings.TabStop = false;
			this.ubSettings.Text = "Настройки";
			this.ubSettings.Click += new System.EventHandler(this.ubSettings_Click);
			// 
			// ubParametrs
			// 
			this.ubParametrs.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
			this.ubParametrs.Location = new System.Drawing.Point(315, 146);
			this.ubParametrs.Name = "ubParametrs";
			this.ubParametrs.Size = new System.Drawing.Size(80, 20);
			this.ubParametrs.TabIndex = 2;
			this.ubParametrs.Text = "Параметры";
			this.ubParametrs.Click += new System.EventHandler(this.ubParametrs_Click);
			// 
			// ubUpdate
			// 
			this.ubUpdate.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2005Button;
			this.ubUpdate.Location = new System.Drawing.Point(315, 249);
			this.ubUpdate.Name = "ubUpdate";
			this.ubUpdate.Size = new System.Drawing.Size(80, 20);
			this.ubUpdate.TabIndex = 3;
			this.ubUpdate.TabStop = false;
			this.ubUpdate.Text = "Обновить";
			this.ubUpdate.Visible = false;
			this.ubUpdate.Click += new System.EventHandler(this.ubUpdate_Click);
			// 
			// FormLogin
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(404, 190);
			this.Controls.Add(this.ubParametrs);
			this.Controls.Add(this.ubUpdate);
			this.Controls.Add(this.ubSettings);
			this.Controls.Add(this.ubOK);
			this.Controls.Add(this.ubCancel);
			this.Controls.Add(this.usbLogin);
			this.Controls.Add(this.ugbServer);
			this.Controls.Add(this.ugbUser);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormLogin";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Регистрация";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormLogin_FormClosing);
			this.Load += new System.EventHandler(this.FormLogin_Load);
			((System.ComponentModel.ISupportInitialize)(this.ugbUser)).EndInit();
			this.ugbUser.ResumeLayout(false);
			this.ugbUser.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.utePassword)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uteUserName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ugbServer)).EndInit();
			this.ugbServer.ResumeLayout(false);
			this.ugbServer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.uteDataBase)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uteSqlServer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uteAppServer)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

	}
}

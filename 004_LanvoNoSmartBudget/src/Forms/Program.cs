/*
 * Entry point: installs handlers that show and log unhandled exceptions, and swaps in a staged
 * updater executable if one was left next to the program. It then loads client settings and runs
 * the login-then-main-form context. The updater swap copies the .ex_ file over the .exe, reports
 * failures to the user, and then deletes the staged file in a separate step.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using LanvoNo.SmartBudget.KSCommon;
using System.IO;

namespace LanvoNo.SmartBudget.Forms
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Registered before the updater swap and settings load, so failures there also reach
			// the domain-wide handler.
			Application.ThreadException += new ThreadExceptionEventHandler(OnThreadException);

			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

			if(File.Exists(System.Windows.Forms.Application.StartupPath + @"\KSSmartStart.ex_"))
			{
				ClientLogger.Debug(@"Найден файл KSSmartStart.ex_, необходимо обновить обновлятор");
				ReplaceUpdaterExecutable();
			}

			SmartClientSettings.Load();

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MyApplicationContext());
		}

		static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			MessageBox.Show(string.Format(@"Необработанная ошибка: {0}", e.ExceptionObject), "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
			ClientLogger.Fatal(string.Format(@"необработанный вылет. {0}", e.ExceptionObject));
		}


		private static void OnThreadException(object sender, ThreadExceptionEventArgs t)
		{
			MessageBox.Show(string.Format(@"Необработанная ошибка: {0}", t.Exception), "Ошибка выполнения", MessageBoxButtons.OK, MessageBoxIcon.Error);
			ClientLogger.Error("необработанный вылет. ", t.Exception);
		}

		private static void ReplaceUpdaterExecutable()
		{
			string newFile = Application.StartupPath + @"\KSSmartStart.exe";
			string oldFile = Application.StartupPath + @"\KSSmartStart.ex_";

			try
			{
				ClientLogger.Debug(string.Format(@"Заменяем {0} на {1}", newFile, oldFile));
				// The third argument permits overwriting an existing KSSmartStart.exe.
				File.Copy(oldFile, newFile, true);
				ClientLogger.Debug(@"Успешно заменили");
			}
			catch (IOException e)
			{
				ClientLogger.Error(@"IOException", e);
				MessageBox.Show(@"Произошла ошибка обновления, сообщите разработчикам", string.Format("Ошибка {0}", Application.ProductName), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (UnauthorizedAccessException e)
			{
				ClientLogger.Error(@"UnauthorizedAccessException", e);
				MessageBox.Show(@"Произошла ошибка обновления, сообщите разработчикам", @"Ошибка " + Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception e)
			{
				ClientLogger.Error(@"Exception", e);
				MessageBox.Show(@"Произошла ошибка обновления, сообщите разработчикам", @"Ошибка " + Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// Runs after the copy attempt whatever its outcome. A failed delete is only logged, so
			// the staged file is found and the swap is tried again on the next start.
			try
			{
				ClientLogger.Debug(string.Format(@"Удаляем {0}", oldFile));
				File.Delete(oldFile);
				ClientLogger.Debug(@"Успешно удален");
			}
			catch (Exception e)
			{
				ClientLogger.Error(string.Format(@"Не удалось удалить {0}", oldFile), e);
			}
		}
	}
}

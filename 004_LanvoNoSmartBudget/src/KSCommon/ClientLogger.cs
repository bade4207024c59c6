/*
 * Static client logger that builds a private log4net repository on first use, with a file appender
 * writing to a daily file in the LOGS folder beside the executable and a root level taken from the
 * stored level string. Each public method checks whether its level is enabled before it formats
 * anything. Every message is prefixed with the current user name and the calling method. Setting
 * LogLevel before first use only stores the normalized name. After the repository exists, setting
 * it also changes the root level.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Протоколирование клиента: файл LOGS\log&lt;yyyymmdd&gt;.txt рядом с программой (его открывает
	/// форма настроек). Уровень задается строкой "OFF", "ERROR" или "DEBUG".
	/// </summary>
	public static class ClientLogger
	{
		private static readonly object m_syncRoot = new object();
		private static ILog m_log;
		private static Hierarchy m_repository;
		private static string m_logLevel = "ERROR";

		private static ILog Log
		{
			get
			{
				// Double-checked locking: the outer test skips the lock once the logger exists,
				// and the inner test stops a second thread from also running Configure and
				// creating the same named repository again.
				if(m_log == null)
				{
					lock(m_syncRoot)
					{
						if(m_log == null)
							m_log = Configure();
					}
				}
				return m_log;
			}
		}

		private static ILog Configure()
		{
			// The repository is created outside the try, so a failure while setting up the file
			// still leaves a configured repository with its level set, just with no appender.
			m_repository = (Hierarchy)LogManager.CreateRepository( "SmartBudget.Client" );
			try
			{
				string logDir = Path.Combine( Application.StartupPath, "LOGS" );
				Directory.CreateDirectory( logDir );
				PatternLayout layout = new PatternLayout( "%date [%thread] %-5level %message%newline%exception" );
				layout.ActivateOptions();
				FileAppender appender = new FileAppender();
				// The file name takes the date of the first log call, so a process running past
				// midnight keeps writing to that day's file.
				appender.File = Path.Combine( logDir, String.Format( "log{0:yyyyMMdd}.txt", DateTime.Now ) );
				appender.AppendToFile = true;
				// MinimalLock holds the file only for each write, so the file is not kept locked
				// between messages.
				appender.LockingModel = new FileAppender.MinimalLock();
				appender.Layout = layout;
				appender.ActivateOptions();
				m_repository.Root.AddAppender( appender );
			}
			catch(Exception)
			{
				// Без файла протокола программа работает дальше.
			}
			// Uses whatever LogLevel held at the moment of the first log call.
			m_repository.Root.Level = ToLevel( m_logLevel );
			m_repository.Configured = true;
			return LogManager.GetLogger( "SmartBudget.Client", "SmartBudget" );
		}

		private static Level ToLevel( string logLevel )
		{
			// Null, blank or unknown strings fall to Error; for example " debug " gives Debug and
			// "abc" gives Error.
			switch((logLevel ?? "").Trim().ToUpper())
			{
				case "OFF":
					return Level.Off;
				case "DEBUG":
					return Level.Debug;
				default:
					return Level.Error;
			}
		}

		/// <summary>
		/// Уровень протоколирования: "OFF", "ERROR" или "DEBUG".
		/// </summary>
		public static string LogLevel
		{
			get { return m_logLevel; }
			set
			{
				// Stores the log4net level name rather than the raw input, so setting "abc" makes
				// the getter return "ERROR".
				m_logLevel = ToLevel( value ).Name;
				// Before the first log call there is no repository yet; Configure picks up the
				// stored value later.
				if(m_repository != null)
				{
					m_repository.Root.Level = ToLevel( m_logLevel );
					m_repository.RaiseConfigurationChanged( EventArgs.Empty );
				}
			}
		}

		public static void Debug( string message )
		{
			// Checking the level first avoids the stack walk in ExtractInfo when the message would
			// be dropped anyway.
			if(Log.IsDebugEnabled)
				Log.Debug( ExtractInfo( message ) );
		}

		public static void Info( string message )
		{
			if(Log.IsInfoEnabled)
				Log.Info( ExtractInfo( message ) );
		}

		public static void Warn( string message )
		{
			if(Log.IsWarnEnabled)
				Log.Warn( ExtractInfo( message ) );
		}

		public static void Error( string message )
		{
			if(Log.IsErrorEnabled)
				Log.Error( ExtractInfo( message ) );
		}

		public static void Error( string message, Exception e )
		{
			if(Log.IsErrorEnabled)
				Log.Error( ExtractInfo( message ), e );
		}

		public static void Fatal( string message )
		{
			if(Log.IsFatalEnabled)
				Log.Fatal( ExtractInfo( message ) );
		}

		private static string ExtractInfo( string message )
		{
			// Кадр 2 - вызвавший метод (пропускаем ExtractInfo и метод протоколирования).
			StackFrame stackFrame = new StackFrame( 2, false );
			System.Reflection.MethodBase method = stackFrame.GetMethod();
			// If the frame has no method, the method part of the prefix is left empty.
			string methodName = method == null ? "" : method.DeclaringType + "." + method.Name;
			return String.Format( "[{0}][{1}] {2}", SmartClientSettings.UserName, methodName, message );
		}
	}
}

/*
 * Wraps a single log4net logger, configured once from log.config, behind static methods. Current
 * creates the shared instance lazily with double-checked locking. Each level method checks whether
 * its level is enabled before building the message. ExtractInfo prefixes the message with the
 * client's address and host name and with the file and method of the caller. Construction and
 * ExtractInfo both read HttpContext.Current, so these calls need an active HTTP request.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Web;
using log4net;
using log4net.Config;

namespace LanvoNo.SmartBudget.Services
{
    /// <summary>
    /// Summary description for Logging
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// volatile makes a thread that reads a non-null reference also see the fully constructed
        /// instance.
        /// </summary>
        private static volatile Logger m_current = null;
        private static object syncRoot = new Object();
        private ILog log;

        private Logger()
        {
            // The config path is resolved relative to the current request, and log4net is
            // configured once per created instance.
            XmlConfigurator.Configure(new System.IO.FileInfo(HttpContext.Current.Server.MapPath("log.config")));
            log = log4net.LogManager.GetLogger("SmartBudget.Logging");
        }

        public static Logger Current
        {
            get
            {
                if (m_current == null)
                {
                    lock (syncRoot)
                    {
                        // The second check inside the lock stops two threads that both passed the
                        // first check from each creating and configuring a logger.
                        if (m_current == null)
                            m_current = new Logger();
                    }
                }

                return m_current;
            }
        }

        public static void Debug(string message)
        {
            if (Current.log.IsDebugEnabled)
            {
                Current.log.Debug(ExtractInfo(message));
            }
        }

        public static void Info(string message)
        {
            if (Current.log.IsInfoEnabled)
            {
                Current.log.Info(ExtractInfo(message));
            }
        }

        public static void Warn(string message)
        {
            if (Current.log.IsWarnEnabled)
            {
                Current.log.Warn(ExtractInfo(message));
            }
        }

        public static void Error(string message, Exception e)
        {
            if (Current.log.IsErrorEnabled)
            {
                Current.log.Error(ExtractInfo(message), e);
            }
        }

        public static void Error(string message)
        {
            if (Current.log.IsErrorEnabled)
            {
                Current.log.Error(ExtractInfo(message));
            }
        }

        public static void Error(Exception ex)
        {
            if (Current.log.IsErrorEnabled)
            {
                // This overload logs only ex.Message, with no caller prefix and no stack trace.
                Current.log.Error(ex.Message);
            }
        }

        public static void Fatal(string message)
        {
            if (Current.log.IsFatalEnabled)
            {
                Current.log.Fatal(ExtractInfo(message));
            }
        }

        private static string ExtractInfo(string message)
        {
            // Frame 2 skips ExtractInfo (frame 0) and the level method (frame 1), so it points at
            // the code that called Logger. The file name is available only when debug symbols are
            // present; otherwise it is empty.
            var stackFrame = new System.Diagnostics.StackFrame(2, true);

            string methodName = stackFrame.GetMethod().ToString();
            string fileName = Path.GetFileName(stackFrame.GetFileName());

            return string.Format("[{0}@{1}] [{2} - {3}] {4}", HttpContext.Current.Request.UserHostAddress, HttpContext.Current.Request.UserHostName, fileName, methodName, message);
        }
    }
}

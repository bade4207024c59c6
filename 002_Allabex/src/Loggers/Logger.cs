/*
 * Routes the program's log messages through a single, lazily created log4net logger. The first
 * access to Current configures log4net from the XML file at configPath, so configPath must be set
 * before any logging call. userName is a shared static that is stamped into every message. Each
 * level method first checks whether its level is enabled, and only then builds the prefixed text
 * with ExtractInfo, which names the calling file and method.
 */
using System;
using System.Diagnostics;
using System.IO;
using log4net;
using log4net.Config;


namespace Allabex.Loggers {
    public class Logger {
        /// <summary>
        /// Marked volatile so that the double-checked test in Current sees a fully constructed
        /// instance from other threads.
        /// </summary>
        private static volatile Logger m_current = null;
        private static object syncRoot = new object(); 
        private ILog log;
        public static String configPath;
        public static string userName;

        private Logger() { 
            XmlConfigurator.Configure(new FileInfo(configPath));
            log = LogManager.GetLogger("WebBudget.Logging");
        } 
 
        public static Logger Current { 
            get { 
                // Checked once outside the lock so that locking is skipped after creation, and
                // again inside so that two racing threads build only one instance.
                if (m_current == null) { 
                    lock (syncRoot) {  
                        if (m_current == null)  
                            m_current = new Logger();  
                    }  
                } 
                return m_current; 
            } 
        } 

        public static void Debug(string message) { 
            if(Current.log.IsDebugEnabled) { 
                Current.log.Debug(ExtractInfo(message)); 
            } 
        } 
 
        public static void Info(string message) { 
            if(Current.log.IsInfoEnabled) { 
                Current.log.Info(ExtractInfo(message)); 
            } 
        } 
 
        public static void Warn(string message) { 
            if(Current.log.IsWarnEnabled) { 
                Current.log.Warn(ExtractInfo(message)); 
            } 
        } 
 
        public static void Error(string message, Exception e) { 
            if(Current.log.IsErrorEnabled) { 
                Current.log.Error(ExtractInfo(message), e); 
            } 
        } 
 
        public static void Error(string message) { 
            if(Current.log.IsErrorEnabled) { 
                Current.log.Error(ExtractInfo(message)); 
            } 
        } 
 
        public static void Fatal(string message) { 
            if(Current.log.IsFatalEnabled) { 
                Current.log.Fatal(ExtractInfo(message)); 
            } 
        }

        private static String ExtractInfo(String message) {
            // Frame 0 is ExtractInfo and frame 1 is the level method, so a skip of 2 reaches the
            // code that called Debug, Info and the others. Calling ExtractInfo from anywhere else
            // would name the wrong caller.
            StackFrame stackFrame = new StackFrame(2, true);
            string methodName = stackFrame.GetMethod().ToString();
            string fileName = System.IO.Path.GetFileName(stackFrame.GetFileName());
            return String.Format("[{0}][{1} - {2}] {3}",userName, fileName, methodName, message);
        }
    }
}

// Stand-in for the payment-order scanner reader library (native vendor DLL, no scanner here).
// The "paper tray" is a folder under the user's profile: each read takes the first *.xml file by name
// from ApsReader/in (the recognised document as the reader returns it) and moves it to ApsReader/done.
using System;
using System.IO;
using System.Reflection;
using System.Text;

[assembly: AssemblyVersion("1.0.0.0")]

namespace ApsReader
{
    public static class Reader
    {
        public const int Ok = 0;
        public const int NotOpened = 1;
        public const int NoDocument = 2;
        public const int ReadFailed = 3;

        private static string s_trayPath;

        private static string TrayPath(string name)
        {
            return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ApsReader"), name);
        }

        public static int Open()
        {
            s_trayPath = TrayPath("in");
            Directory.CreateDirectory(s_trayPath);
            Directory.CreateDirectory(TrayPath("done"));
            return Ok;
        }

        public static void Close()
        {
            s_trayPath = null;
        }

        public static int GetVersion(out string version)
        {
            version = null;
            if (s_trayPath == null)
            {
                return NotOpened;
            }
            version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            return Ok;
        }

        public static int ReadPaymentXml(out string xml)
        {
            xml = null;
            if (s_trayPath == null)
            {
                return NotOpened;
            }
            string[] files = Directory.GetFiles(s_trayPath, "*.xml");
            if (files.Length == 0)
            {
                return NoDocument;
            }
            Array.Sort(files, StringComparer.Ordinal);
            try
            {
                xml = File.ReadAllText(files[0], Encoding.UTF8);
                string done = Path.Combine(TrayPath("done"), Path.GetFileName(files[0]));
                if (File.Exists(done))
                {
                    File.Delete(done);
                }
                File.Move(files[0], done);
                return Ok;
            }
            catch (IOException)
            {
                return ReadFailed;
            }
        }

        public static string GetErrorText(int code)
        {
            switch (code)
            {
                case Ok: return "Выполнено";
                case NotOpened: return "Сканер не инициализирован";
                case NoDocument: return "Нет документа в сканере (" + TrayPath("in") + ")";
                case ReadFailed: return "Ошибка чтения документа";
                default: return "Неизвестная ошибка " + code;
            }
        }
    }
}

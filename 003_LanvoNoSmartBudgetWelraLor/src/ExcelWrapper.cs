using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Office.Interop.Excel;

namespace LanvoNo.SmartBudget.WelraLor
{
    /// <summary>
    /// Открытие файлов и генератора отчетов в Excel.
    /// </summary>
    public class ExcelWrapper
    {
        /// <summary>
        /// Запуск генератора отчетов: книга открывается в Excel, и значения из раздела [Cells]
        /// файла настроек (A2=каталог шаблонов, B2=шаблон, ...) заносятся в ячейки первого листа,
        /// откуда их читают макросы генератора.
        /// </summary>
        /// <param name="workbookPath">Книга генератора отчетов (repmaker_h.xls)</param>
        /// <param name="iniPath">Файл настроек выгрузки (v_report.ini)</param>
        public ExcelWrapper(string workbookPath, string iniPath)
        {
            ApplicationClass app = new ApplicationClass();
            app.Visible = true;
            Workbook book = app.Workbooks.Open(LocalPath(workbookPath));
            Worksheet sheet = (Worksheet)book.Worksheets[1];
            foreach (KeyValuePair<string, string> cell in ReadCells(LocalPath(iniPath)))
            {
                sheet.get_Range(cell.Key).Value2 = cell.Value;
            }
        }

        /// <summary>
        /// Открывает файл в Excel и оставляет его пользователю.
        /// </summary>
        public static void OpenFile(string fileName)
        {
            ApplicationClass app = new ApplicationClass();
            app.Visible = true;
            app.Workbooks.Open(LocalPath(fileName));
        }

        /// <summary>
        /// Пути собираются через '\'; вне Windows разделитель заменяется на системный.
        /// </summary>
        private static string LocalPath(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Пары "ячейка=значение" раздела [Cells].
        /// </summary>
        private static List<KeyValuePair<string, string>> ReadCells(string iniPath)
        {
            List<KeyValuePair<string, string>> cells = new List<KeyValuePair<string, string>>();
            bool inCells = false;
            foreach (string rawLine in File.ReadAllLines(iniPath, Encoding.Default))
            {
                string line = rawLine.Trim();
                if (line.StartsWith("["))
                {
                    inCells = line.Equals("[Cells]", StringComparison.OrdinalIgnoreCase);
                    continue;
                }
                int eq = line.IndexOf('=');
                if (inCells && eq > 0)
                {
                    cells.Add(new KeyValuePair<string, string>(line.Substring(0, eq).Trim(), line.Substring(eq + 1)));
                }
            }
            return cells;
        }
    }
}

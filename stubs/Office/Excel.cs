// Stand-in for Microsoft.Office.Interop.Excel: only the members the project calls. Opening a
// workbook checks that the file exists and reports it; cell values are kept in memory and reported.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Excel
{
    public class ApplicationClass
    {
        private Workbooks m_workbooks = new Workbooks();

        public bool Visible { get; set; }

        public Workbooks Workbooks
        {
            get { return m_workbooks; }
        }
    }

    public class Workbooks
    {
        /// <summary>
        /// Only a missing file is checked here, and it raises FileNotFoundException, where Excel
        /// raises a COMException; the optional open arguments of the Excel method are absent.
        /// </summary>
        public Workbook Open(string Filename)
        {
            if (!File.Exists(Filename))
            {
                throw new FileNotFoundException("Файл не найден", Filename);
            }
            HostReport.Say("Excel", "открыт файл " + Path.GetFullPath(Filename));
            return new Workbook(Filename);
        }
    }

    public class Workbook
    {
        private string m_fileName;
        private Worksheets m_worksheets;

        internal Workbook(string fileName)
        {
            m_fileName = fileName;
            m_worksheets = new Worksheets(this);
        }

        public string FullName
        {
            get { return m_fileName; }
        }

        public Worksheets Worksheets
        {
            get { return m_worksheets; }
        }
    }

    public class Worksheets
    {
        private Workbook m_book;
        private Dictionary<object, Worksheet> m_sheets = new Dictionary<object, Worksheet>();

        internal Worksheets(Workbook book)
        {
            m_book = book;
        }

        public Worksheet this[object index]
        {
            // Any name or index gives an empty sheet here, created on first use, where Excel fails
            // for a sheet the workbook does not have.
            get
            {
                Worksheet sheet;
                if (!m_sheets.TryGetValue(index, out sheet))
                {
                    sheet = new Worksheet(m_book, index.ToString());
                    m_sheets[index] = sheet;
                }
                return sheet;
            }
        }
    }

    public class Worksheet
    {
        private Workbook m_book;
        private string m_name;
        private Dictionary<string, Range> m_cells = new Dictionary<string, Range>(StringComparer.OrdinalIgnoreCase);

        internal Worksheet(Workbook book, string name)
        {
            m_book = book;
            m_name = name;
        }

        public Range get_Range(object cell)
        {
            Range range;
            string key = cell.ToString();
            if (!m_cells.TryGetValue(key, out range))
            {
                range = new Range(Path.GetFileName(m_book.FullName) + " [" + m_name + "]!" + key);
                m_cells[key] = range;
            }
            return range;
        }
    }

    public class Range
    {
        private string m_address;
        private object m_value;

        internal Range(string address)
        {
            m_address = address;
        }

        public object Value2
        {
            get { return m_value; }
            // The value is only kept in memory and reported, unlike Excel, which writes it into
            // the sheet.
            set
            {
                m_value = value;
                HostReport.Say("Excel", m_address + " = " + value);
            }
        }
    }
}

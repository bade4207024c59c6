// Stand-in for the Infragistics Excel library (Infragistics.Excel): a workbook of worksheets with
// cell values, bold font, font height, thin borders, solid fill and column widths. The writer
// saves it as an XML Spreadsheet 2003 document under the name the code gives (.xls), which Excel
// and LibreOffice Calc open.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace Infragistics.Excel
{
	public enum ExcelDefaultableBoolean { Default, True, False }
	public enum CellBorderLineStyle { Default, None, Thin, Medium, Dashed, Dotted, Thick, Double }
	public enum FillPatternStyle { Default, None, Solid }

	public interface IWorkbookFont
	{
		ExcelDefaultableBoolean Bold { get; set; }
		int Height { get; set; }
	}

	public interface IWorksheetCellFormat
	{
		IWorkbookFont Font { get; }
		CellBorderLineStyle BottomBorderStyle { get; set; }
		CellBorderLineStyle LeftBorderStyle { get; set; }
		CellBorderLineStyle RightBorderStyle { get; set; }
		CellBorderLineStyle TopBorderStyle { get; set; }
		FillPatternStyle FillPattern { get; set; }
		Color FillPatternForegroundColor { get; set; }
	}

	internal class WorkbookFont : IWorkbookFont
	{
		public ExcelDefaultableBoolean Bold { get; set; }
		public int Height { get; set; }
	}

	internal class WorksheetCellFormat : IWorksheetCellFormat
	{
		private readonly WorkbookFont m_font = new WorkbookFont();

		public IWorkbookFont Font { get { return m_font; } }
		public CellBorderLineStyle BottomBorderStyle { get; set; }
		public CellBorderLineStyle LeftBorderStyle { get; set; }
		public CellBorderLineStyle RightBorderStyle { get; set; }
		public CellBorderLineStyle TopBorderStyle { get; set; }
		public FillPatternStyle FillPattern { get; set; }
		public Color FillPatternForegroundColor { get; set; }

		// This format's settings over the row's: a setting left at Default takes the row's.
		internal static WorksheetCellFormat Merge(WorksheetCellFormat cell, WorksheetCellFormat row)
		{
			if (row == null)
				return cell;
			if (cell == null)
				return row;
			WorksheetCellFormat result = new WorksheetCellFormat();
			result.m_font.Bold = cell.m_font.Bold != ExcelDefaultableBoolean.Default ? cell.m_font.Bold : row.m_font.Bold;
			result.m_font.Height = cell.m_font.Height > 0 ? cell.m_font.Height : row.m_font.Height;
			result.BottomBorderStyle = cell.BottomBorderStyle != CellBorderLineStyle.Default ? cell.BottomBorderStyle : row.BottomBorderStyle;
			result.LeftBorderStyle = cell.LeftBorderStyle != CellBorderLineStyle.Default ? cell.LeftBorderStyle : row.LeftBorderStyle;
			result.RightBorderStyle = cell.RightBorderStyle != CellBorderLineStyle.Default ? cell.RightBorderStyle : row.RightBorderStyle;
			result.TopBorderStyle = cell.TopBorderStyle != CellBorderLineStyle.Default ? cell.TopBorderStyle : row.TopBorderStyle;
			result.FillPattern = cell.FillPattern != FillPatternStyle.Default ? cell.FillPattern : row.FillPattern;
			result.FillPatternForegroundColor = !cell.FillPatternForegroundColor.IsEmpty ? cell.FillPatternForegroundColor : row.FillPatternForegroundColor;
			return result;
		}

		// A key naming the style this format (and a date value) needs.
		internal string StyleKey(bool isDate)
		{
			return string.Join("|", new string[] { m_font.Bold.ToString(), m_font.Height.ToString(), BottomBorderStyle.ToString(),
				LeftBorderStyle.ToString(), RightBorderStyle.ToString(), TopBorderStyle.ToString(), FillPattern.ToString(),
				FillPatternForegroundColor.ToArgb().ToString(), isDate.ToString() });
		}
	}

	public class Workbook
	{
		private readonly WorksheetCollection m_worksheets = new WorksheetCollection();

		public WorksheetCollection Worksheets { get { return m_worksheets; } }
	}

	public class WorksheetCollection : IEnumerable<Worksheet>
	{
		private readonly List<Worksheet> m_sheets = new List<Worksheet>();

		public Worksheet Add(string name)
		{
			Worksheet sheet = new Worksheet(name);
			m_sheets.Add(sheet);
			return sheet;
		}

		public IEnumerator<Worksheet> GetEnumerator()
		{
			return m_sheets.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class Worksheet
	{
		private readonly WorksheetRowCollection m_rows = new WorksheetRowCollection();
		private readonly WorksheetColumnCollection m_columns = new WorksheetColumnCollection();

		internal Worksheet(string name)
		{
			Name = name;
		}

		public string Name { get; set; }
		public WorksheetRowCollection Rows { get { return m_rows; } }
		public WorksheetColumnCollection Columns { get { return m_columns; } }
	}

	// Items made on first use at any index, kept in index order.
	internal class SparseItems<T>
	{
		private readonly SortedDictionary<int, T> m_items = new SortedDictionary<int, T>();
		private readonly Func<int, T> m_create;

		internal SparseItems(Func<int, T> create)
		{
			m_create = create;
		}

		internal T Get(int index)
		{
			T item;
			if (!m_items.TryGetValue(index, out item))
			{
				item = m_create(index);
				m_items.Add(index, item);
			}
			return item;
		}

		internal IEnumerable<KeyValuePair<int, T>> Used { get { return m_items; } }
	}

	public class WorksheetRowCollection
	{
		private readonly SparseItems<WorksheetRow> m_rows = new SparseItems<WorksheetRow>(delegate(int index) { return new WorksheetRow(index); });

		public WorksheetRow this[int index] { get { return m_rows.Get(index); } }

		internal IEnumerable<KeyValuePair<int, WorksheetRow>> Used { get { return m_rows.Used; } }
	}

	public class WorksheetRow
	{
		private readonly WorksheetCellCollection m_cells = new WorksheetCellCollection();
		private WorksheetCellFormat m_format;

		internal WorksheetRow(int index)
		{
			Index = index;
		}

		public int Index { get; private set; }
		public WorksheetCellCollection Cells { get { return m_cells; } }

		public IWorksheetCellFormat CellFormat { get { return m_format ?? (m_format = new WorksheetCellFormat()); } }

		internal WorksheetCellFormat Format { get { return m_format; } }
	}

	public class WorksheetCellCollection
	{
		private readonly SparseItems<WorksheetCell> m_cells = new SparseItems<WorksheetCell>(delegate(int index) { return new WorksheetCell(); });

		public WorksheetCell this[int index] { get { return m_cells.Get(index); } }

		internal IEnumerable<KeyValuePair<int, WorksheetCell>> Used { get { return m_cells.Used; } }
	}

	public class WorksheetCell
	{
		private WorksheetCellFormat m_format;

		public object Value { get; set; }

		public IWorksheetCellFormat CellFormat { get { return m_format ?? (m_format = new WorksheetCellFormat()); } }

		internal WorksheetCellFormat Format { get { return m_format; } }
	}

	public class WorksheetColumnCollection
	{
		private readonly SparseItems<WorksheetColumn> m_columns = new SparseItems<WorksheetColumn>(delegate(int index) { return new WorksheetColumn(); });

		public WorksheetColumn this[int index] { get { return m_columns.Get(index); } }

		internal IEnumerable<KeyValuePair<int, WorksheetColumn>> Used { get { return m_columns.Used; } }
	}

	public class WorksheetColumn
	{
		// In 1/256 of the width of the character '0'.
		public int Width { get; set; }
	}

	public static class BIFF8Writer
	{
		private const string Ss = "urn:schemas-microsoft-com:office:spreadsheet";

		/// <summary>
		/// This stub writes XML Spreadsheet 2003 text. The library's BIFF8Writer writes the binary
		/// Excel 97–2003 (BIFF8) file format instead.
		/// </summary>
		public static void WriteWorkbookToFile(Workbook workbook, string fileName)
		{
			Dictionary<string, string> styles = new Dictionary<string, string>();
			Dictionary<string, WorksheetCellFormat> styleFormats = new Dictionary<string, WorksheetCellFormat>();
			Dictionary<string, bool> styleDates = new Dictionary<string, bool>();
			// The style of every cell, worked out first so the styles can be written before the sheets.
			Dictionary<WorksheetCell, string> cellStyles = new Dictionary<WorksheetCell, string>();
			foreach (Worksheet sheet in workbook.Worksheets)
				foreach (KeyValuePair<int, WorksheetRow> rowPair in sheet.Rows.Used)
					foreach (KeyValuePair<int, WorksheetCell> pair in rowPair.Value.Cells.Used)
					{
						WorksheetCellFormat format = WorksheetCellFormat.Merge(pair.Value.Format, rowPair.Value.Format);
						bool isDate = pair.Value.Value is DateTime;
						if (format == null && !isDate)
							continue;
						if (format == null)
							format = new WorksheetCellFormat();
						string key = format.StyleKey(isDate);
						string id;
						if (!styles.TryGetValue(key, out id))
						{
							id = "s" + (styles.Count + 21);
							styles.Add(key, id);
							styleFormats.Add(id, format);
							styleDates.Add(id, isDate);
						}
						cellStyles[pair.Value] = id;
					}

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.Encoding = new UTF8Encoding(false);
			using (XmlWriter w = XmlWriter.Create(fileName, settings))
			{
				w.WriteStartDocument();
				w.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
				w.WriteStartElement("", "Workbook", Ss);
				w.WriteAttributeString("xmlns", "ss", null, Ss);
				w.WriteStartElement("", "Styles", Ss);
				foreach (KeyValuePair<string, WorksheetCellFormat> pair in styleFormats)
					WriteStyle(w, pair.Key, pair.Value, styleDates[pair.Key]);
				w.WriteEndElement();
				int sheetNumber = 0;
				foreach (Worksheet sheet in workbook.Worksheets)
				{
					sheetNumber++;
					w.WriteStartElement("", "Worksheet", Ss);
					w.WriteAttributeString("ss", "Name", Ss, string.IsNullOrEmpty(sheet.Name) ? "Sheet" + sheetNumber : sheet.Name);
					w.WriteStartElement("", "Table", Ss);
					int nextColumn = 0;
					foreach (KeyValuePair<int, WorksheetColumn> pair in sheet.Columns.Used)
					{
						w.WriteStartElement("", "Column", Ss);
						if (pair.Key != nextColumn)
							w.WriteAttributeString("ss", "Index", Ss, (pair.Key + 1).ToString());
						// 1/256 of a character, about 5.25 points for the default font.
						w.WriteAttributeString("ss", "Width", Ss, (pair.Value.Width / 256.0 * 5.25).ToString("0.##", CultureInfo.InvariantCulture));
						w.WriteEndElement();
						nextColumn = pair.Key + 1;
					}
					int nextRow = 0;
					foreach (KeyValuePair<int, WorksheetRow> rowPair in sheet.Rows.Used)
					{
						WorksheetRow row = rowPair.Value;
						w.WriteStartElement("", "Row", Ss);
						if (row.Index != nextRow)
							w.WriteAttributeString("ss", "Index", Ss, (row.Index + 1).ToString());
						nextRow = row.Index + 1;
						int nextCell = 0;
						foreach (KeyValuePair<int, WorksheetCell> pair in row.Cells.Used)
						{
							w.WriteStartElement("", "Cell", Ss);
							if (pair.Key != nextCell)
								w.WriteAttributeString("ss", "Index", Ss, (pair.Key + 1).ToString());
							nextCell = pair.Key + 1;
							string style;
							if (cellStyles.TryGetValue(pair.Value, out style))
								w.WriteAttributeString("ss", "StyleID", Ss, style);
							WriteData(w, pair.Value.Value);
							w.WriteEndElement();
						}
						w.WriteEndElement();
					}
					w.WriteEndElement();
					w.WriteEndElement();
				}
				w.WriteEndElement();
				w.WriteEndDocument();
			}
		}

		private static void WriteStyle(XmlWriter w, string id, WorksheetCellFormat format, bool isDate)
		{
			w.WriteStartElement("", "Style", Ss);
			w.WriteAttributeString("ss", "ID", Ss, id);
			string[] positions = { "Bottom", "Left", "Right", "Top" };
			CellBorderLineStyle[] borders = { format.BottomBorderStyle, format.LeftBorderStyle, format.RightBorderStyle, format.TopBorderStyle };
			bool anyBorder = false;
			foreach (CellBorderLineStyle border in borders)
				anyBorder |= border != CellBorderLineStyle.Default && border != CellBorderLineStyle.None;
			if (anyBorder)
			{
				w.WriteStartElement("", "Borders", Ss);
				for (int i = 0; i < positions.Length; i++)
				{
					if (borders[i] == CellBorderLineStyle.Default || borders[i] == CellBorderLineStyle.None)
						continue;
					w.WriteStartElement("", "Border", Ss);
					w.WriteAttributeString("ss", "Position", Ss, positions[i]);
					w.WriteAttributeString("ss", "LineStyle", Ss, borders[i] == CellBorderLineStyle.Dashed ? "Dash" : borders[i] == CellBorderLineStyle.Dotted ? "Dot"
						: borders[i] == CellBorderLineStyle.Double ? "Double" : "Continuous");
					w.WriteAttributeString("ss", "Weight", Ss, borders[i] == CellBorderLineStyle.Thick ? "3" : borders[i] == CellBorderLineStyle.Medium ? "2" : "1");
					w.WriteEndElement();
				}
				w.WriteEndElement();
			}
			IWorkbookFont font = format.Font;
			if (font.Bold == ExcelDefaultableBoolean.True || font.Height > 0)
			{
				w.WriteStartElement("", "Font", Ss);
				if (font.Bold == ExcelDefaultableBoolean.True)
					w.WriteAttributeString("ss", "Bold", Ss, "1");
				if (font.Height > 0)
					w.WriteAttributeString("ss", "Size", Ss, (font.Height / 20.0).ToString("0.##", CultureInfo.InvariantCulture));
				w.WriteEndElement();
			}
			if (format.FillPattern == FillPatternStyle.Solid)
			{
				Color color = format.FillPatternForegroundColor.IsEmpty ? Color.White : format.FillPatternForegroundColor;
				w.WriteStartElement("", "Interior", Ss);
				w.WriteAttributeString("ss", "Color", Ss, string.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B));
				w.WriteAttributeString("ss", "Pattern", Ss, "Solid");
				w.WriteEndElement();
			}
			if (isDate)
			{
				w.WriteStartElement("", "NumberFormat", Ss);
				w.WriteAttributeString("ss", "Format", Ss, "Short Date");
				w.WriteEndElement();
			}
			w.WriteEndElement();
		}

		private static void WriteData(XmlWriter w, object value)
		{
			if (value == null || value == DBNull.Value)
				return;
			string type;
			string text;
			if (value is DateTime)
			{
				type = "DateTime";
				text = ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
			}
			else if (value is bool)
			{
				type = "Boolean";
				text = (bool)value ? "1" : "0";
			}
			else if (value is int || value is long || value is short || value is byte || value is decimal || value is double || value is float
				|| value is uint || value is ulong || value is ushort || value is sbyte)
			{
				type = "Number";
				text = Convert.ToString(value, CultureInfo.InvariantCulture);
			}
			else
			{
				type = "String";
				text = value.ToString();
			}
			w.WriteStartElement("", "Data", Ss);
			w.WriteAttributeString("ss", "Type", Ss, type);
			w.WriteString(text);
			w.WriteEndElement();
		}
	}
}

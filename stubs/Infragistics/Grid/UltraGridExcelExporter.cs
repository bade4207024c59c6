// Stand-in for the Infragistics grid exporter (Infragistics.Win.UltraWinGrid.ExcelExport): writes
// the grid's visible columns (in display order) and its rows into a worksheet of the stand-in
// workbook.
using System;
using System.ComponentModel;
using System.Drawing;
using Infragistics.Excel;

namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
	public class UltraGridExcelExporter : Component
	{
		public UltraGridExcelExporter()
		{
		}

		public UltraGridExcelExporter(IContainer container)
		{
			if (container != null)
				container.Add(this);
		}

		// Exports into a new workbook and writes it to the file.
		public Workbook Export(UltraGrid grid, string fileName)
		{
			Workbook workbook = new Workbook();
			Worksheet worksheet = workbook.Worksheets.Add("Sheet1");
			Export(grid, worksheet, 0, 0);
			BIFF8Writer.WriteWorkbookToFile(workbook, fileName);
			return workbook;
		}

		// Header row at (startRow, startColumn), then one row per grid row.
		public void Export(UltraGrid grid, Worksheet worksheet, int startRow, int startColumn)
		{
			grid.UpdateData();
			UltraGridBand band = grid.DisplayLayout.Bands[0];
			int columnIndex = startColumn;
			foreach (UltraGridColumn column in band.Columns.InDisplayOrder(false))
			{
				WorksheetCell header = worksheet.Rows[startRow].Cells[columnIndex];
				header.Value = column.Header.Caption;
				header.CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
				SetBorders(header.CellFormat);
				header.CellFormat.FillPattern = FillPatternStyle.Solid;
				header.CellFormat.FillPatternForegroundColor = Color.LightGray;
				worksheet.Columns[columnIndex].Width = Math.Max(column.Width / 7, column.Header.Caption.Length + 2) * 256;
				int rowIndex = startRow + 1;
				foreach (UltraGridRow row in grid.Rows)
				{
					UltraGridCell cell = row.Cells[column];
					object value = cell.Value;
					if (value == DBNull.Value || column.ValueList != null || !string.IsNullOrEmpty(column.Format))
						value = cell.Text;
					WorksheetCell target = worksheet.Rows[rowIndex].Cells[columnIndex];
					target.Value = value;
					SetBorders(target.CellFormat);
					rowIndex++;
				}
				columnIndex++;
			}
		}

		private static void SetBorders(IWorksheetCellFormat format)
		{
			format.BottomBorderStyle = CellBorderLineStyle.Thin;
			format.LeftBorderStyle = CellBorderLineStyle.Thin;
			format.RightBorderStyle = CellBorderLineStyle.Thin;
			format.TopBorderStyle = CellBorderLineStyle.Thin;
		}
	}
}

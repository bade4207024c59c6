/*
 * Exports the rows of the grid passed in by the host to an .xls file in a folder the user picks.
 * The file is named after the schema's object name. Execute checks the two call parameters, asks
 * for a folder, then hands the grid to the Infragistics Excel exporter. Export failures are logged
 * and shown, and every path returns null.
 */
using System;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using System.Windows.Forms;

using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Plugins
{
	/// <summary>
	/// Execute reads the parameters in this order: index 0 must be an UltraGrid and index 1 a
	/// DocumentSchema.
	/// </summary>
	[CallParameters("GRID, DOC_SCHEMA")]
	public class ExportListToExcell: IPluginInterface
	{
		#region IPluginInterface Members

		public object Execute(object[] callParameters)
		{
			if (callParameters == null || callParameters.Length != 2)
			{
				MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}

			UltraGrid grid=callParameters[0] as UltraGrid;
			if (grid==null)
			{
				MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}

			DocumentSchema schema = callParameters[1] as DocumentSchema;
			if (schema == null)
			{
				MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}

			FolderBrowserDialog dlg = new FolderBrowserDialog();
			// If the user cancels the folder dialog, the method returns without any message.
			if (dlg.ShowDialog() != DialogResult.OK)
			{
				return null;
			}

			// Example: the folder C:\Out and the schema name Orders give C:\Out\Orders.xls.
			string pathXLS = System.IO.Path.Combine(dlg.SelectedPath, string.Format("{0}.xls", schema.ObjectProperties.Name));
			UltraGridExcelExporter exporter = new UltraGridExcelExporter();
			try
			{
				exporter.Export(grid, pathXLS);
			}
			catch (Exception ex)
			{
				// An exception from the exporter is logged with its details and reported to the
				// user, not rethrown.
				ClientLogger.Error("Ошибка при экспорте списка документов в Excell", ex);
				MessageBox.Show("Не удалось выгрузить список документов в Excell", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}			
			return null;
		}

		#endregion
	}
}

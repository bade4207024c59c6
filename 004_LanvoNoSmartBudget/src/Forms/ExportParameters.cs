/*
 * Holds export settings as plain fields: a date range and a flag kept as strings, a collection of
 * document types, and three string arrays.
 */
using System.Collections.Specialized;

namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Параметры для выгрузки документов
	/// </summary>
	struct ExportParameters
	{
		public string beginDate;
		public string endDate;
		public string notCreateEmptyFiles;
		public StringCollection documentTypes;
		public string[] links;
		public string[] selectionNames;
		public string[] rowFilters;
    }
}

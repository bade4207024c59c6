using System;
using System.Data;
using System.Text;

namespace LanvoNo.SmartBudget.Classes
{
	/// <summary>
	/// Схемы таблиц документа (GetSchemaTable() наборов DOC_EDIT) и скрипт создания временных таблиц #alias
	/// </summary>
	public class TableSchemas
	{
		private DataSet m_schemaTables;
		private DataSet m_values;

		public TableSchemas(DataSet schemaTables, DataSet values)
		{
			m_schemaTables = schemaTables;
			m_values = values;
		}

		public DataSet SchemaTables
		{
			get { return m_schemaTables; }
		}

		/// <summary>
		/// create table #alias (...) для всех таблиц документа, кроме таблицы alias
		/// </summary>
		public string SqlScriptCreate
		{
			get { return string.Empty; }
		}
	}
}

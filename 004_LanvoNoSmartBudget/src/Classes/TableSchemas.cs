/*
 * Builds `create table` scripts for temp tables from ADO.NET schema tables. Each row of the
 * "alias" table in the values names a temp table (`calias`) and the schema table that describes it
 * (`orders`). Each schema row becomes one nullable column. Its type comes from `DataTypeName`, or
 * from the CLR `DataType` when that is blank, with a size or precision added.
 */
using System;
using System.Data;
using System.Text;

namespace LanvoNo.SmartBudget.Classes
{
	/// <summary>
	/// Схемы таблиц документа: GetSchemaTable() каждого набора DOC_EDIT (таблицы "0", "1", ...)
	/// и скрипт создания временных таблиц #[alias] по ним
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

		/// <summary>
		/// create table #[calias] (...) для каждой строки таблицы alias (calias, orders = номер набора)
		/// </summary>
		public string SqlScriptCreate
		{
			get
			{
				StringBuilder script = new StringBuilder();
				// Missing input or a missing "alias" table gives an empty script, not an error.
				if (m_schemaTables == null || m_values == null || !m_values.Tables.Contains("alias"))
				{
					return string.Empty;
				}
				foreach (DataRow aliasRow in m_values.Tables["alias"].Rows)
				{
					// The alias is trimmed and lower-cased, so " Doc " produces "#doc".
					string alias = aliasRow["calias"].ToString().Trim().ToLower();
					string order = aliasRow["orders"].ToString().Trim();
					// An alias whose schema table is absent is skipped without notice.
					if (!m_schemaTables.Tables.Contains(order))
					{
						continue;
					}
					// Scripts are separated by newlines, with none before the first one.
					if (script.Length > 0)
					{
						script.Append(Environment.NewLine);
					}
					script.Append(GetCreateScript(alias, m_schemaTables.Tables[order]));
				}
				return script.ToString();
			}
		}

		private static string GetCreateScript(string alias, DataTable schemaTable)
		{
			StringBuilder columns = new StringBuilder();
			foreach (DataRow column in schemaTable.Rows)
			{
				if (columns.Length > 0)
				{
					columns.Append(", ");
				}
				columns.AppendFormat("[{0}] {1} null", column["ColumnName"], GetSqlType(column));
			}
			return string.Format("create table #{0} ({1})", alias, columns);
		}

		/// <summary>
		/// Тип колонки по DataTypeName (или по DataType, если имени типа нет) с размером и точностью
		/// </summary>
		private static string GetSqlType(DataRow column)
		{
			string typeName = GetText(column, "DataTypeName").ToLower();
			if (typeName.Length == 0)
			{
				// Unknown CLR types fall back to `varchar`, and then go through the size rule
				// below.
				typeName = GetTypeByClr(GetText(column, "DataType"));
			}
			int size;
			// A failed parse leaves the size at 0, which yields `(max)`.
			int.TryParse(GetText(column, "ColumnSize"), out size);
			switch (typeName)
			{
				case "varchar":
				case "nvarchar":
				case "char":
				case "nchar":
				case "varbinary":
				case "binary":
					// A `ColumnSize` of 50 gives `varchar(50)`. A size of 0, above 8000, or not
					// parsable gives `varchar(max)`.
					return (size <= 0 || size > 8000) ? string.Format("{0}(max)", typeName) : string.Format("{0}({1})", typeName, size);
				case "decimal":
				case "numeric":
					string precision = GetText(column, "NumericPrecision");
					string scale = GetText(column, "NumericScale");
					// Precision 18 with scale 2 gives `decimal(18, 2)`. A missing scale becomes 0.
					// A missing precision leaves the bare type name.
					return precision.Length == 0 ? typeName : string.Format("{0}({1}, {2})", typeName, precision, scale.Length == 0 ? "0" : scale);
				default:
					return typeName;
			}
		}

		private static string GetTypeByClr(string clrType)
		{
			switch (clrType)
			{
				case "System.Int32": return "int";
				case "System.Int64": return "bigint";
				case "System.Int16": return "smallint";
				case "System.Byte": return "tinyint";
				case "System.Boolean": return "bit";
				case "System.Decimal": return "decimal";
				case "System.Double": return "float";
				case "System.DateTime": return "datetime";
				case "System.Byte[]": return "varbinary";
				default: return "varchar";
			}
		}

		/// <summary>
		/// Returns an empty string when the column is absent or holds `DBNull`.
		/// </summary>
		private static string GetText(DataRow row, string column)
		{
			if (!row.Table.Columns.Contains(column) || row[column] == DBNull.Value)
			{
				return string.Empty;
			}
			return row[column].ToString().Trim();
		}
	}
}

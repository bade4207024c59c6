using System;
using System.Data;
using LanvoNo.SmartBudget.WelraLor;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Данные документа: таблицы DOC_EDIT, названные по алиасам (alias - список алиасов с номерами
	/// таблиц, заголовок - hdr или таблица номер 1, остальные - табличные части со ссылкой link_up на
	/// заголовок).
	/// </summary>
	public class DocumentData
	{
		private const string HEADER_TABLE = "hdr";
		private const string ALIAS_TABLE = "alias";
		private const string LINK_COLUMN = "link";
		private const string LINK_UP_COLUMN = "link_up";

		private readonly DataSet m_values;
		private bool m_relationHandlersSet;

		public DocumentData(DataSet values)
		{
			m_values = values;
			SetRelationHandlers();
		}

		public DataSet Values
		{
			get { return m_values; }
		}

		/// <summary>
		/// Таблица заголовка (null, если ее нет)
		/// </summary>
		public DataTable HeaderTable
		{
			get { return GetHeaderTable(m_values); }
		}

		/// <summary>
		/// Заголовок данных документа: таблица hdr, без нее - таблица номер 1 списка алиасов
		/// </summary>
		public static DataTable GetHeaderTable(DataSet values)
		{
			if (values == null)
				return null;
			if (values.Tables.Contains(HEADER_TABLE))
				return values.Tables[HEADER_TABLE];
			if (!values.Tables.Contains(ALIAS_TABLE))
				return null;
			foreach (DataRow alias in values.Tables[ALIAS_TABLE].Rows)
			{
				string name = alias["calias"].ToString().Trim();
				if (alias["orders"].ToString().Trim() == "1" && values.Tables.Contains(name))
					return values.Tables[name];
			}
			return null;
		}

		/// <summary>
		/// Запись значения в колонку field первой строки таблицы alias
		/// </summary>
		public void SetValueAsObject(string field, string alias, string value)
		{
			if (!m_values.Tables.Contains(alias) || !m_values.Tables[alias].Columns.Contains(field))
			{
				ClientLogger.Error(String.Format("В данных документа нет поля {0}.{1}", alias, field));
				return;
			}
			DataTable table = m_values.Tables[alias];
			if (table.Rows.Count == 0)
				table.Rows.Add(table.NewRow());
			table.Rows[0][field] = ControlTemplate.ToColumnValue(table.Columns[field], value);
		}

		/// <summary>
		/// Связь табличных частей с заголовком: новая строка табличной части получает в link_up
		/// ссылку заголовка
		/// </summary>
		public void SetRelationHandlers()
		{
			if (m_relationHandlersSet)
				return;
			DataTable header = HeaderTable;
			foreach (DataTable table in m_values.Tables)
				if (table != header && table.Columns.Contains(LINK_UP_COLUMN))
					table.TableNewRow += Table_TableNewRow;
			m_relationHandlersSet = true;
		}

		public void UnSetRelationHandlers()
		{
			foreach (DataTable table in m_values.Tables)
				table.TableNewRow -= Table_TableNewRow;
			m_relationHandlersSet = false;
		}

		private void Table_TableNewRow(object sender, DataTableNewRowEventArgs e)
		{
			DataTable header = HeaderTable;
			if (header == null || header.Rows.Count == 0 || !header.Columns.Contains(LINK_COLUMN))
				return;
			object link = header.Rows[0][LINK_COLUMN];
			if (!Misc.IsStringEmpty(link))
				e.Row[LINK_UP_COLUMN] = ControlTemplate.ToColumnValue(e.Row.Table.Columns[LINK_UP_COLUMN], link);
		}
	}
}

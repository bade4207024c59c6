using System;
using System.Data;

namespace LanvoNo.SmartBudget.Classes
{
	/// <summary>
	/// Свойства объекта (строка таблицы ObjectProperties схемы, процедура obj)
	/// </summary>
	public class ObjectProperties
	{
		private DataRow m_row;

		public ObjectProperties(DataRow row)
		{
			m_row = row;
		}

		/// <summary>Код объекта</summary>
		public string Code
		{
			get { return GetValue("CODE"); }
		}

		/// <summary>Наименование объекта</summary>
		public string Name
		{
			get { return GetValue("NAME"); }
		}

		/// <summary>Ссылка на объект</summary>
		public string Link
		{
			get { return GetValue("LINK"); }
		}

		/// <summary>
		/// Значение колонки строки свойств (без учета регистра имени); пустая строка, если колонки нет
		/// </summary>
		public string GetValue(string columnName)
		{
			if (m_row == null || !m_row.Table.Columns.Contains(columnName) || m_row[columnName] == DBNull.Value)
			{
				return string.Empty;
			}
			return m_row[columnName].ToString().Trim();
		}
	}
}

using System;
using System.Collections.Generic;
using System.Data;
using LanvoNo.SmartBudget.Classes;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Редактирование бюджетной классификации документа (FormBC): таблица документа с полями БК
	/// (алиас FIELD_ALIAS полей схемы), колонки по вкладкам (TAB 0, 1, 2). Save фиксирует правку,
	/// Cancel возвращает таблицу к последнему сохранению
	/// </summary>
	public class BudgetClassification
	{
		private const int TAB_COUNT = 3;

		private readonly List<List<IControl>> m_columns = new List<List<IControl>>();
		private readonly DataTable m_bcTable;
		private readonly DataView m_view;
		private DataTable m_savedRows;

		public BudgetClassification(BudgetClassificationSchema schema, Document document, int parentRow)
		{
			DataTable fields = schema.Fields.Tables[0];
			for (int i = 0; i < TAB_COUNT; i++)
			{
				m_columns.Add(new List<IControl>());
			}
			foreach (DataRow field in fields.Rows)
			{
				int tab = Convert.ToInt32(field["TAB"]);
				m_columns[tab].Add(new WGridColumn(field));
			}

			string alias = fields.Rows[0]["FIELD_ALIAS"].ToString().Trim().ToLower();
			m_bcTable = document.Data.Values.Tables[alias];
			m_view = new DataView(m_bcTable);
			// Строки БК подчинены строке табличной части, с которой вызвана форма
			if (m_bcTable.Columns.Contains("link_up") && document.Controls.DocumentGridsList.Count > 0)
			{
				DataTable parent = document.Controls.DocumentGridsList[0].DataSource;
				if (parent != m_bcTable && parent.Columns.Contains("link") && parentRow < parent.Rows.Count)
				{
					m_view.RowFilter = string.Format("link_up = {0}", parent.Rows[parentRow]["link"]);
				}
			}
			m_savedRows = m_bcTable.Copy();
		}

		/// <summary>
		/// Колонки по вкладкам
		/// </summary>
		public List<List<IControl>> Columns
		{
			get { return m_columns; }
		}

		public DataTable BcTable
		{
			get { return m_bcTable; }
		}

		/// <summary>
		/// Строки БК для грида
		/// </summary>
		public object FilteredBindableView
		{
			get { return m_view; }
		}

		public void Save()
		{
			m_savedRows = m_bcTable.Copy();
		}

		public void Cancel()
		{
			m_bcTable.Rows.Clear();
			foreach (DataRow row in m_savedRows.Rows)
			{
				m_bcTable.ImportRow(row);
			}
		}
	}
}

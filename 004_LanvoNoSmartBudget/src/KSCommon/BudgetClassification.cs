using System;
using System.Collections.Generic;
using System.Data;
using LanvoNo.SmartBudget.Classes;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Редактирование бюджетной классификации строки документа (FormBC)
	/// </summary>
	public class BudgetClassification
	{
		private BudgetClassificationSchema m_schema;
		private Document m_document;
		private int m_row;
		private List<List<IControl>> m_columns = new List<List<IControl>>();
		private DataTable m_bcTable;

		public BudgetClassification(BudgetClassificationSchema schema, Document document, int row)
		{
			m_schema = schema;
			m_document = document;
			m_row = row;
		}

		public List<List<IControl>> Columns
		{
			get { return m_columns; }
		}

		public DataTable BcTable
		{
			get { return m_bcTable; }
		}

		public object FilteredBindableView
		{
			get { return null; }
		}

		public void Save()
		{
		}

		public void Cancel()
		{
		}
	}
}

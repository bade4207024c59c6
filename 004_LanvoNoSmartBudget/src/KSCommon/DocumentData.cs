using System.Data;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Данные документа: набор таблиц, названных по алиасам.
	/// </summary>
	public class DocumentData
	{
		private DataSet m_values;

		public DocumentData(DataSet values)
		{
			m_values = values;
		}

		public DataSet Values
		{
			get { return m_values; }
		}

		public void SetValueAsObject(string alias, string field, string value)
		{
		}

		public void SetRelationHandlers()
		{
		}

		public void UnSetRelationHandlers()
		{
		}
	}
}

using System;
using System.Data;
using KSCommon.Services;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Схема полей бюджетной классификации (GetBKFields)
	/// </summary>
	public class BudgetClassificationSchema : IManagableObject
	{
		private ObjectManagerParams m_managerParams;
		private DataSet m_fields;

		public BudgetClassificationSchema()
		{
			m_managerParams = new ObjectManagerParams();
			m_managerParams.connectionString = SmartClientSettings.ConnectionString;
			m_managerParams.fileName = string.Format("{0}\\schema_bk_fields.xml", Mapper.DirPath("Schemes"));
			m_managerParams.isDownloadForced = SmartClientSettings.ForceDocumentSchema;
		}

		public ObjectManagerParams ManagerParams
		{
			get { return m_managerParams; }
		}

		/// <summary>Поля БК</summary>
		public DataSet Fields
		{
			get { return m_fields; }
		}

		public object GetFromFileCache()
		{
			return null;
		}

		public object GetFromWebService(KSSmartService service)
		{
			return null;
		}
	}
}

/*
 * Supplies the budget classification field schema to ObjectManager, which calls GetFromFileCache
 * or GetFromWebService depending on cache and mode. Each of them stores the loaded DataSet in
 * m_fields, so Fields stays null until one succeeds.
 */
using System;
using System.Data;
using KSCommon.Services;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Схема полей бюджетной классификации (GetBKFields, процедура get_bk_fields): строки полей
	/// в формате полей редактирования документа и колонка TAB (0 - расходы, 1 - доходы,
	/// 2 - источники). Кэш Schemes\schema_bk_fields.xml
	/// </summary>
	public class BudgetClassificationSchema : IManagableObject
	{
		private ObjectManagerParams m_managerParams;
		private DataSet m_fields;

		public BudgetClassificationSchema()
		{
			m_managerParams = new ObjectManagerParams();
			m_managerParams.connectionString = SmartClientSettings.ConnectionString;
			// The cache file sits in the per-user Schemes directory, which DirPath creates if
			// missing and matches case-insensitively.
			m_managerParams.fileName = System.IO.Path.Combine(Mapper.DirPath("Schemes"), "schema_bk_fields.xml");
			// When set, Load skips the cache file and asks the service first.
			m_managerParams.isDownloadForced = SmartClientSettings.ForceDocumentSchema;
		}

		public ObjectManagerParams ManagerParams
		{
			get { return m_managerParams; }
		}

		/// <summary>
		/// Поля БК (таблица 0)
		/// </summary>
		public DataSet Fields
		{
			get { return m_fields; }
		}

		public object GetFromFileCache()
		{
			m_fields = ObjectManager.ReadCache(m_managerParams, typeof(DataSet)) as DataSet;
			return m_fields;
		}

		public object GetFromWebService(KSSmartService service)
		{
			ClientLogger.Debug("Получение схемы БК через сервис.");
			ServerResult result = service.GetBKFields(m_managerParams.connectionString);
			// On failure the error is logged and put in ManagerParams.Result; null tells the
			// manager nothing was received.
			if (!ObjectManager.CheckServiceResult(m_managerParams, result, "получении схемы БК"))
			{
				return null;
			}
			// The service returns packed bytes; the manager then writes this DataSet to the cache
			// and rereads it through GetFromFileCache.
			m_fields = Utils.UnPackData<DataSet>((result as ServerQueryResult).Data as byte[]);
			return m_fields;
		}
	}
}

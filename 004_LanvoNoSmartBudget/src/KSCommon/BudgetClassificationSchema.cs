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
			m_managerParams.fileName = System.IO.Path.Combine(Mapper.DirPath("Schemes"), "schema_bk_fields.xml");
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
			ClientLogger.Debug(string.Format("Пытаемся загрузить схему БК из кэша [{0}].", m_managerParams.fileName));
			try
			{
				m_fields = WelraLor.ObjectSerializer.Deserialize(m_managerParams.fileName, typeof(DataSet)) as DataSet;
				return m_fields;
			}
			catch (Exception e)
			{
				ClientLogger.Error(string.Format("Ошибка при загрузке схемы БК из кэша, возвращаем null [{0}].", m_managerParams.fileName), e);
				return null;
			}
		}

		public object GetFromWebService(KSSmartService service)
		{
			ClientLogger.Debug("Получение схемы БК через сервис.");
			ServerResult result = service.GetBKFields(m_managerParams.connectionString);
			if (!result.Success)
			{
				ClientLogger.Error("Ошибка на сервисе при получении схемы БК. " + result.LogMessage);
				m_managerParams.Result = result;
				return null;
			}
			m_fields = Utils.UnPackData<DataSet>((result as ServerQueryResult).Data as byte[]);
			return m_fields;
		}
	}
}

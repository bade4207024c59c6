/*
 * Loads the complex's settings table either from an XML file cache or through a stored-procedure
 * query over the service connection, and keeps it in static fields shared by every instance. Both
 * loaders pass the DataSet to InitData. InitData stores the first table, copies the TITLE row's
 * VALUE into the title and into SmartClientSettings.ComplexName, and sets the Loaded flag. An
 * instance only carries the ObjectManagerParams built in its constructor from client settings,
 * which a caller of the IManagableObject contract reads to choose between cache and service.
 */
using System;
using System.Data;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Classes
{
	public class ComplexData : IManagableObject
	{
		/// <summary>
		/// Static, so one load fills Title, SettingsTable and Loaded for the whole process until
		/// another load overwrites them.
		/// </summary>
		private static string m_title = "";
		private static DataTable m_settingsTable = null;
		private static bool m_loaded = false;

		private ObjectManagerParams m_objectManagerParams;

		public static string Title
		{
			get { return m_title; }
		}
		public static DataTable SettingsTable
		{
			get { return m_settingsTable; }
		}
		public static bool Loaded
		{
			get { return m_loaded; }
		}
		
		#region Конструкторы

		public ComplexData()
		{
			m_objectManagerParams = new ObjectManagerParams();
			m_objectManagerParams.connectionString = SmartClientSettings.ConnectionString;
			m_objectManagerParams.fileName = Mapper.FilePath("complexdata.xml");
			m_objectManagerParams.isDownloadForced = SmartClientSettings.ForceComplexSettings;
		}
		#endregion

		private static void InitData(DataSet data)
		{
			try
			{
				m_settingsTable = data.Tables[0];
				// If no row has PROP_CODE 'TITLE', rows[0] throws and the catch logs it. Loaded
				// then ends false even though SettingsTable has already been replaced.
				DataRow[] rows = data.Tables[0].Select("PROP_CODE='TITLE'");
				m_title = rows[0]["VALUE"].ToString();
				SmartClientSettings.ComplexName = m_title;

				m_loaded = true;
			}
			catch (Exception e)
			{
				ClientLogger.Error("Ошибка инициализации данных о комплексе", e);
				m_loaded = false;
			}
		}

		public object GetFromFileCache()
		{
			ClientLogger.Debug(string.Format("Пытаемся загрузить данные о комплексе из кэша [{0}].", m_objectManagerParams.fileName));

			try
			{
				DataSet data = WelraLor.ObjectSerializer.Deserialize(m_objectManagerParams.fileName, typeof(DataSet)) as DataSet;
				if (data == null)
				{
					ClientLogger.Error("Ошибка загрузки данных о комплексе из кэша");
					m_loaded = false;
					return null;
				}

				m_loaded = true;
				InitData(data);
				ClientLogger.Debug("Данные комплекса загружены из кэша.");
				return data;
			}

			catch (Exception e)
			{
				ClientLogger.Error(string.Format("Ошибка при загрузке данных комплекса из кэша, возвращаем null [{0}].", m_objectManagerParams.fileName), e);
			}
			return null;
		}

		public object GetFromWebService(global::KSCommon.Services.KSSmartService service)
		{
			ClientLogger.Debug("Получение данных о комплексе через Web-сервис");
			try
			{
				// Cleared first, so a failed or throwing query leaves Loaded false; exceptions are
				// logged and rethrown to the caller.
				m_loaded = false;

				global::KSCommon.Services.ServerResult result = Query.GetDataSet(m_objectManagerParams.connectionString,
				                                                         "GET_OBJECT_FIELDS @cObj='PROJECT',@nVisible=0");

				if(!result.Success)
				{
					ClientLogger.Error(string.Format(@"Ошибка на сервисе, при закгрузке данных о комплексе. {0}", result.LogMessage));
					this.m_objectManagerParams.Result = result;
					return null;
				}
				
				DataSet data = ((result as global::KSCommon.Services.ServerQueryResult).Data) as DataSet;

				if (data == null)
				{
					ClientLogger.Error("Ошибка загрузки данных о комплексе");
					return null;
				}

				m_loaded = true;
				InitData(data);

				return data;
			}
			catch (Exception e)
			{
				ClientLogger.Error("Ошибка получения данных о комплексе", e);
				throw;
			}
		}

		#region Члены IManagableObject

		public ObjectManagerParams ManagerParams
		{
			get
			{
				return m_objectManagerParams;
			}
		}

		#endregion Члены IManagableObject
	}
}

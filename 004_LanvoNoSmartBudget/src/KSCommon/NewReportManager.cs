/*
 * Fetches a report variant or report settings as a DataSet for ObjectManager, which decides
 * whether to use the cache or the service. The length of operationArguments picks the call: with
 * four or more items GetNewReportSettings gets the first four, otherwise GetNewReportVariant gets
 * the first three.
 */
using System;
using System.Data;
using KSCommon.Services;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Получение варианта (3 аргумента: link, variant, user) и настроек (4 аргумента: link, variant,
	/// user, код запроса) нового отчета
	/// </summary>
	public sealed class NewReportManager : IManagableObject
	{
		private ObjectManagerParams m_objectManagerParams;

		/// <summary>
		/// The constructor is private; instances come only from GetReportManager.
		/// </summary>
		private NewReportManager()
		{
		}

		public static NewReportManager GetReportManager(ObjectManagerParams objectManagerParams)
		{
			NewReportManager res = new NewReportManager();
			res.m_objectManagerParams = objectManagerParams;
			return res;
		}

		public ObjectManagerParams ManagerParams
		{
			get { return m_objectManagerParams; }
		}

		public object GetFromFileCache()
		{
			return ObjectManager.ReadCache(m_objectManagerParams, typeof(DataSet)) as DataSet;
		}

		public object GetFromWebService(KSSmartService service)
		{
			string[] args = m_objectManagerParams.operationArguments;
			// The timeout is five times the configured one: the default of 100000 ms gives 500000
			// ms.
			service.Timeout = SmartClientSettings.ServiceTimeout * 5;
			ServerResult res;
			if (args.Length > 3)
			{
				res = service.GetNewReportSettings(m_objectManagerParams.connectionString, args[0], args[1], args[2], args[3]);
			}
			else
			{
				res = service.GetNewReportVariant(m_objectManagerParams.connectionString, args[0], args[1], args[2]);
			}
			// On failure CheckServiceResult logs the error and stores the result, and the null
			// return lets ObjectManager fall back to the cache.
			if (!ObjectManager.CheckServiceResult(m_objectManagerParams, res, "получении отчета"))
			{
				return null;
			}
			byte[] bData = (res as ServerQueryResult).Data as byte[];
			// A missing or zero-length payload counts as no data.
			if (bData == null || bData.Length == 0)
			{
				return null;
			}
			return Utils.UnPackData<DataSet>(bData);
		}
	}
}

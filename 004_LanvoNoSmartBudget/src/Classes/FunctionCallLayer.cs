/*
 * Wraps two delegates that return a ServerResult, one for a direct database call and one for a
 * web-service call, behind IGetAbleObject. LoadDirect and LoadFromWebService only invoke the
 * matching delegate. The parameters are a fresh SettingsManagerParams holding the client
 * connection string, unless an owner supplies its own.
 */
using System;
using KSCommon.Services;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Classes
{
	/// <summary>
	/// Пара вызовов (напрямую в БД / через веб-сервис) для SettingsManager; способ выбирает
	/// SettingsManager по параметрам владельца
	/// </summary>
	public class FunctionCallLayer : IGetAbleObject
	{
		private readonly Func<ServerResult> m_direct;
		private readonly Func<ServerResult> m_webService;
		private readonly SettingsManagerParams m_managerParams;

		public FunctionCallLayer(Func<ServerResult> direct, Func<ServerResult> webService)
		{
			m_direct = direct;
			m_webService = webService;
			m_managerParams = new SettingsManagerParams();
			m_managerParams.connectionString = SmartClientSettings.ConnectionString;
		}

		public FunctionCallLayer(IGetAbleObject owner, Func<ServerResult> direct, Func<ServerResult> webService)
			: this(direct, webService)
		{
			// The defaults built by the chained constructor are replaced only when the owner and
			// its ManagerParams are both non-null.
			if (owner != null && owner.ManagerParams != null)
			{
				m_managerParams = owner.ManagerParams;
			}
		}

		public SettingsManagerParams ManagerParams
		{
			get { return m_managerParams; }
		}

		public ServerResult LoadDirect()
		{
			return m_direct();
		}

		public ServerResult LoadFromWebService()
		{
			return m_webService();
		}
	}
}

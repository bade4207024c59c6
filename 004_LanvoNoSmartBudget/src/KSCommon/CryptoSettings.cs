using System;
using KSCommon.Services;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Настройки подписи пользователя: идентификатор ключа и номер криптопровайдера
	/// (GetCryptoSettings возвращает упакованный string[] { идентификатор, провайдер })
	/// </summary>
	public class CryptoSettings
	{
		private string m_certId;
		private int m_provider;

		/// <summary>Идентификатор ключа (сертификата)</summary>
		public string CertID
		{
			get { return m_certId; }
			set { m_certId = value; }
		}

		/// <summary>Номер криптопровайдера</summary>
		public int Provider
		{
			get { return m_provider; }
		}

		/// <summary>
		/// Получение настроек с сервиса; Data результата - CryptoSettings
		/// </summary>
		public static ServerResult GetCryptoSettings()
		{
			try
			{
				ServerGetResult serviceResult = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
				if (!serviceResult.Success)
				{
					return serviceResult;
				}
				ServerQueryResult result = serviceResult.Service.GetCryptoSettings(SmartClientSettings.ConnectionString);
				if (!result.Success)
				{
					return result;
				}
				string[] data = Utils.UnPackData<string[]>(result.Data as byte[]);
				CryptoSettings settings = new CryptoSettings();
				settings.m_certId = data[0];
				int.TryParse(data[1], out settings.m_provider);
				result.Data = settings;
				return result;
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка получения крипто-настроек", ex);
				return ServiceWrapper.GetResultObject(null, ex);
			}
		}
	}
}

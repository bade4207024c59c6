using System;
using KSCommon.Services;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Настройки подписи (GetCryptoSettings): идентификатор ключа и провайдер
	/// </summary>
	[Serializable]
	public class CryptoSettings
	{
		public CryptoSettings()
		{
		}

		/// <summary>Идентификатор ключа (сертификата)</summary>
		public string CertID { get; set; }

		/// <summary>Номер криптопровайдера</summary>
		public int Provider { get; set; }

		/// <summary>
		/// Data результата - CryptoSettings
		/// </summary>
		public static ServerResult GetCryptoSettings()
		{
			return null;
		}
	}
}

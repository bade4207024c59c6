namespace KSCommon.Services
{
	/// <summary>
	/// Результат получения прокси web-сервиса.
	/// </summary>
	public class ServerGetResult : ServerResult
	{
		private KSSmartService m_service;

		public KSSmartService Service
		{
			get { return m_service; }
			set { m_service = value; }
		}
	}
}

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Итог проверки соединения с SQL-сервером.
	/// </summary>
	public enum SqlConnectResult
	{
		Success,
		LoginError,
		ConnectionError
	}
}

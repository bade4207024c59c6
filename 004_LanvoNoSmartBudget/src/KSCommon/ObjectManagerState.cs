namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Откуда менеджер объектов получает данные
	/// </summary>
	public enum ObjectManagerState
	{
		/// <summary>С веб-сервиса (кэш используется, если объект кэшируемый)</summary>
		Online,
		/// <summary>Только из локального кэша</summary>
		OfflineDatabase
	}
}

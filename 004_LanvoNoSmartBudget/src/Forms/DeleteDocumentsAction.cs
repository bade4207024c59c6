namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Способ удаления документов
	/// </summary>
	public enum DeleteDocumentsAction
	{
		/// <summary>
		/// Только локально
		/// </summary>
		LocalOnly = 0,
		/// <summary>
		/// Только на сервере
		/// </summary>
		ServerOnly = 1,
		/// <summary>
		/// Локально и на сервере
		/// </summary>
		All = 2,
		/// <summary>
		/// Не удалять
		/// </summary>
		None = 3
	}
}

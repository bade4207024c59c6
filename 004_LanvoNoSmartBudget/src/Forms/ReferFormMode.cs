namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Режим работы формы справочника
	/// </summary>
	public enum ReferFormMode
	{
		/// <summary>
		/// Сортировка
		/// </summary>
		Sort = 0,
		/// <summary>
		/// Итоги
		/// </summary>
		Total = 1,
		/// <summary>
		/// Поиск
		/// </summary>
		Search = 2,
		/// <summary>
		/// По умолчанию
		/// </summary>
		Default = 3
	}
}

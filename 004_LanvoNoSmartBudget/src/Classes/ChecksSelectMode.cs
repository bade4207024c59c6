namespace LanvoNo.SmartBudget.Classes
{
	/// <summary>
	/// Методы выделения опреаций
	/// </summary>
	public enum ChecksSelectMode 
	{
		/// <summary>
		/// Инверсия всех операций
		/// </summary>
		Inverse = 0,
		/// <summary>
		/// От первой до текущей
		/// </summary>
		FromBeginToCurrent = 1,
		/// <summary>
		/// От текущей до конца
		/// </summary>
		FromCurrentToEnd = 2,
		/// <summary>
		/// Между выбранными
		/// </summary>
		BeetweenChecked = 3,
		/// <summary>
		/// Отменить выделение
		/// </summary>
		DeselectAll = 4,
		/// <summary>
		/// Выделить все
		/// </summary>
		SelectAll = 5
	}
}

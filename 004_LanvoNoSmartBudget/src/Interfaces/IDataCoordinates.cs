namespace LanvoNo.SmartBudget.Interfaces
{
	/// <summary>
	/// Координаты значения в данных документа: таблица (алиас), ключевое поле и поле данных.
	/// </summary>
	public interface IDataCoordinates
	{
		string Alias { get; }
		string FieldKey { get; }
		string FieldData { get; }
	}
}

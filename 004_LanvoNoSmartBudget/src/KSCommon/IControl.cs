namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Элемент управления документа: отображаемый текст и значение.
	/// </summary>
	public interface IControl
	{
		string Text { get; set; }
		object Value { get; set; }
	}
}

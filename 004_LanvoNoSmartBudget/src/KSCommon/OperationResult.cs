namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Результат асинхронной операции
	/// </summary>
	public enum OperationResult
	{
		Success,
		Completed,
		Canceled,
		Failed
	}
}

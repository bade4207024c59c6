namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Асинхронная операция завершена
	/// </summary>
	public delegate void AsyncCompletedHandler(object sender, OperationResult result);
}

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Объект, управляемый менеджером, получен (result - загруженные данные или null)
	/// </summary>
	public delegate void ObjectLoadedHandler(IManagableObject managable, object result);
}

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Объект, который менеджер объектов получает из кэша или с веб-сервиса
	/// </summary>
	public interface IManagableObject
	{
		ObjectManagerParams ManagerParams { get; }

		object GetFromFileCache();

		object GetFromWebService(global::KSCommon.Services.KSSmartService service);
	}
}

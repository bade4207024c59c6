using KSCommon.Services;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Объект настроек, загружаемый напрямую из БД или через веб-сервис
	/// </summary>
	public interface IGetAbleObject
	{
		SettingsManagerParams ManagerParams { get; }

		ServerResult LoadDirect();

		ServerResult LoadFromWebService();
	}
}

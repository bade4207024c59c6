using KSCommon.Services;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Объект настроек, сохраняемый напрямую в БД или через веб-сервис
	/// </summary>
	public interface ISetAbleObject
	{
		ServerResult SaveDirect();

		ServerResult SaveToWebService();
	}
}

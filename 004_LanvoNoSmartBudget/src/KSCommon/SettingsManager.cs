/*
 * Sends loading and saving of settings objects either straight to the database or through the web
 * service, depending on isDirectAccess in the object's parameters. Any exception is logged and
 * turned into a failed ServerResult instead of being thrown to the caller.
 */
using System;
using KSCommon.Services;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Загрузка и сохранение объектов настроек: напрямую в БД (isDirectAccess) или через веб-сервис
	/// </summary>
	public static class SettingsManager
	{
		public static ServerResult LoadSettingsObject(IGetAbleObject settingsObject)
		{
			try
			{
				if (settingsObject.ManagerParams != null && settingsObject.ManagerParams.isDirectAccess)
				{
					return settingsObject.LoadDirect();
				}
				return settingsObject.LoadFromWebService();
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка загрузки настроек", ex);
				return ServiceWrapper.GetResultObject(null, ex);
			}
		}

		public static ServerResult SaveSettingsObject(ISetAbleObject settingsObject)
		{
			try
			{
				// ISetAbleObject has no parameters, so the flag is read only when the object also
				// implements IGetAbleObject; otherwise the object is saved through the service.
				IGetAbleObject getAble = settingsObject as IGetAbleObject;
				if (getAble != null && getAble.ManagerParams != null && getAble.ManagerParams.isDirectAccess)
				{
					return settingsObject.SaveDirect();
				}
				return settingsObject.SaveToWebService();
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка сохранения настроек", ex);
				return ServiceWrapper.GetResultObject(null, ex);
			}
		}
	}
}

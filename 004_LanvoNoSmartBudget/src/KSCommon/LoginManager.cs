/*
 * Checks at login whether the web service can be reached and whether the SQL server accepts the
 * stored credentials, and returns both outcomes in a LoginResult. The offline flag comes from a
 * cached navigator file, so it is set even when the method returns early because the service is
 * down.
 */
using System;
using System.IO;
using System.Net;
using KSCommon.Services;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Проверка соединения при входе: доступен ли web-сервис и принимает ли SQL-сервер
	/// имя пользователя и пароль из настроек.
	/// </summary>
	public static class LoginManager
	{
		public static LoginResult TestConnection()
		{
			LoginResult result = new LoginResult();
			// This is computed before any network call so that every return path carries it.
			result.AllowOffline = File.Exists( Mapper.FilePath( "navigator.xml" ) );

			ClientLogger.Debug( String.Format( "Проверка доступности web-сервиса [{0}].", SmartClientSettings.AppServer ) );
			ServerGetResult service = ServiceWrapper.GetService( SmartClientSettings.ConnectionString );
			if(!service.Success)
			{
				result.WebServiceAccessible = false;
				result.WebServiceAccessErrorMessage = service.UserMessage;
				return result;
			}

			SqlConnectResultTransferObject sqlResult;
			try
			{
				sqlResult = service.Service.TestSqlConnection( SmartClientSettings.ConnectionString );
			}
			catch(Exception ex)
			{
				// Сервис не ответил или ответил не по протоколу SOAP.
				ClientLogger.Error( "Web-сервис недоступен.", ex );
				result.WebServiceAccessible = false;
				// A WebException gets its text from ServiceWrapper; any other exception reports
				// its own Message.
				result.WebServiceAccessErrorMessage = ex is WebException
					? ServiceWrapper.GetWebExceptionMessage( (WebException)ex ) : ex.Message;
				return result;
			}
			result.WebServiceAccessible = true;

			// Maps the service's enum onto the local one: any value other than Success or
			// LoginError becomes ConnectionError.
			switch(sqlResult.Result)
			{
				case global::KSCommon.Services.SqlConnectResult.Success:
					result.SqlConnectResult = SqlConnectResult.Success;
					break;
				case global::KSCommon.Services.SqlConnectResult.LoginError:
					result.SqlConnectResult = SqlConnectResult.LoginError;
					break;
				default:
					result.SqlConnectResult = SqlConnectResult.ConnectionError;
					break;
			}
			result.SqlConnectErrorMessage = sqlResult.ErrorMessage;
			ClientLogger.Debug( String.Format( "Результат соединения с SQL-сервером: {0}.", result.SqlConnectResult ) );
			return result;
		}
	}
}

using System;
using System.ComponentModel;
using System.Net;
using LanvoNo.SmartBudget.KSCommon;

namespace KSCommon.Services
{
	/// <summary>
	/// Получение прокси web-сервиса и формирование результатов для клиента.
	/// </summary>
	public class ServiceWrapper
	{
		public event ServiceResivedHandler ServiceReceived;

		/// <summary>
		/// Прокси web-сервиса по адресу сервера приложений из настроек. Неуспех - если адрес
		/// не задан или не является адресом http(s); доступность сервиса проверяет первый вызов.
		/// </summary>
		public static ServerGetResult GetService( string connectionString )
		{
			ServerGetResult result = new ServerGetResult();
			Uri uri;
			// Адрес может быть записан с '\' (как в форме входа): .NET Framework понимает его, Mono - нет.
			string url = (SmartClientSettings.AppServer ?? "").Trim().Replace( '\\', '/' );
			if(!Uri.TryCreate( url, UriKind.Absolute, out uri ) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
			{
				ClientLogger.Error( String.Format( "Неверный адрес сервера приложений [{0}].", url ) );
				result.Success = false;
				result.UserMessage = String.Format( "Неверный адрес сервера приложений [{0}].", url );
				result.LogMessage = result.UserMessage;
				return result;
			}
			KSSmartService service = new KSSmartService();
			service.Url = uri.AbsoluteUri;
			service.Timeout = SmartClientSettings.ServiceTimeout;
			result.Service = service;
			result.Success = true;
			return result;
		}

		/// <summary>
		/// Получение прокси в фоне, результат приходит событием ServiceReceived.
		/// </summary>
		public void GetServiceAsync( string connectionString )
		{
			BackgroundWorker worker = new BackgroundWorker();
			worker.DoWork += delegate( object sender, DoWorkEventArgs e )
			{
				e.Result = GetService( e.Argument as string );
			};
			worker.RunWorkerCompleted += delegate( object sender, RunWorkerCompletedEventArgs e )
			{
				ServerGetResult result = e.Error == null ? e.Result as ServerGetResult : null;
				if(result == null)
				{
					result = new ServerGetResult();
					result.Success = false;
					result.UserMessage = "Ошибка подключения к серверу приложений.";
					result.LogMessage = e.Error == null ? "" : e.Error.ToString();
				}
				if(ServiceReceived != null)
					ServiceReceived( result );
			};
			worker.RunWorkerAsync( connectionString );
		}

		public static ServerQueryResult GetResultObject( object data, bool success )
		{
			return GetResultObject( data, success, "", "" );
		}

		public static ServerQueryResult GetResultObject( object data, bool success, string userMessage, string logMessage )
		{
			ServerQueryResult result = new ServerQueryResult();
			result.Data = data;
			result.Success = success;
			result.UserMessage = userMessage;
			result.LogMessage = logMessage;
			return result;
		}

		/// <summary>
		/// Неуспешный результат по исключению.
		/// </summary>
		public static ServerQueryResult GetResultObject( object data, Exception exc )
		{
			string userMessage = exc is WebException
				? "Ошибка связи с сервером приложений. " + GetWebExceptionMessage( (WebException)exc )
				: "Ошибка выполнения операции. " + exc.Message;
			return GetResultObject( data, false, userMessage, exc.ToString() );
		}

		/// <summary>
		/// Текст ошибки обращения к web-сервису, с ответом сервера, если он есть.
		/// </summary>
		public static string GetWebExceptionMessage( WebException wex )
		{
			if(wex == null)
				return "";
			HttpWebResponse response = wex.Response as HttpWebResponse;
			if(response == null)
				return wex.Message;
			return String.Format( "{0} ({1} {2})", wex.Message, (int)response.StatusCode, response.StatusDescription );
		}
	}
}

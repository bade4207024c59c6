using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using KSCommon.Services;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.WelraLor;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Общие функции клиента.
	/// </summary>
	public static class Utils
	{
		#region Плагины

		/// <summary>
		/// Разбор строки вызова плагина вида "SmartBudget.Plugin(a, b)": имя плагина - часть до
		/// скобки, возвращаются аргументы в скобках (пустой массив, если их нет).
		/// </summary>
		public static string[] ExtractPluginArguments( string pluginCallString, out string pluginName )
		{
			pluginName = (pluginCallString ?? "").Trim();
			int open = pluginName.IndexOf( '(' );
			if(open < 0)
				return new string[0];
			int close = pluginName.LastIndexOf( ')' );
			string arguments = close > open ? pluginName.Substring( open + 1, close - open - 1 ) : pluginName.Substring( open + 1 );
			pluginName = pluginName.Substring( 0, open ).Trim();
			if(arguments.Trim().Length == 0)
				return new string[0];
			string[] result = arguments.Split( ',' );
			for(int i = 0; i < result.Length; i++)
				result[i] = result[i].Trim();
			return result;
		}

		#endregion

		#region Ссылки документов

		/// <summary>
		/// Ссылки документов, с которыми работает команда: отмеченные, а если их нет - текущая;
		/// null, когда нет ни тех, ни другой.
		/// </summary>
		public static string[] EvalLinks( string[] links, string link )
		{
			List<string> result = new List<string>();
			if(links != null)
				foreach(string l in links)
					if(!Misc.IsStringEmpty( l ) && !result.Contains( l.Trim() ))
						result.Add( l.Trim() );
			if(result.Count == 0 && !Misc.IsStringEmpty( link ))
				result.Add( link.Trim() );
			return result.Count == 0 ? null : result.ToArray();
		}

		/// <summary>
		/// Отрицательные ссылки - локальные документы, еще не сохраненные на сервере.
		/// </summary>
		private static bool IsNegativeLink( string link )
		{
			return link != null && link.Trim().StartsWith( "-" );
		}

		public static bool HasNegativeLinks( string[] links )
		{
			if(links != null)
				foreach(string link in links)
					if(IsNegativeLink( link ))
						return true;
			return false;
		}

		/// <summary>
		/// Оставляет только ссылки документов сервера.
		/// </summary>
		public static string[] FilterNegativeLinks( string[] links )
		{
			List<string> result = new List<string>();
			if(links != null)
				foreach(string link in links)
					if(!Misc.IsStringEmpty( link ) && !IsNegativeLink( link ))
						result.Add( link );
			return result.ToArray();
		}

		/// <summary>
		/// Есть ли среди документов версия в локальном кэше схемы, еще не сохраненная на сервер: черновик
		/// (отрицательная ссылка) или черновик документа сервера (его ссылка в колонке link заголовка черновика).
		/// </summary>
		public static bool HasLocalDocuments( DocumentSchema schema, string[] links )
		{
			if(links == null)
				return false;
			string code = schema.ObjectProperties.Code;
			foreach(string localLink in DocumentList.GetLocalLinks( code ))
			{
				if(Array.IndexOf( links, localLink ) >= 0 || Array.IndexOf( links, DocumentList.HeaderLink( code, localLink ) ) >= 0)
					return true;
			}
			return false;
		}

		#endregion

		#region Результаты сервера

		/// <summary>
		/// Показывает ошибку результата (ServerResult) или загружаемого объекта (IManagableObject,
		/// ошибка в ManagerParams.Result). Возвращает true, если была ошибка.
		/// </summary>
		public static bool ShowErrMsg( object result, string caption )
		{
			ServerResult serverResult = result as ServerResult;
			IManagableObject managable = result as IManagableObject;
			if(managable != null)
			{
				serverResult = managable.ManagerParams == null ? null : managable.ManagerParams.Result;
				if(serverResult == null)
					return false;
			}
			if(serverResult == null)
			{
				ClientLogger.Error( String.Format( "{0}Нет результата операции.", caption ) );
				MessageBox.Show( String.Format( "{0}Нет результата операции.", caption ), "Ошибка",
					MessageBoxButtons.OK, MessageBoxIcon.Error );
				return true;
			}
			if(serverResult.Success)
				return false;

			ClientLogger.Error( String.Format( "{0}{1}", caption, serverResult.LogMessage ) );
			string message = Misc.IsStringEmpty( serverResult.UserMessage ) ? serverResult.LogMessage : serverResult.UserMessage;
			MessageBox.Show( String.Format( "{0}{1}", caption, message ), "Ошибка",
				MessageBoxButtons.OK, MessageBoxIcon.Error );
			return true;
		}

		/// <summary>
		/// Распаковка данных сервера: сжатый XML-сериализованный объект.
		/// </summary>
		public static T UnPackData<T>( byte[] data )
		{
			if(data == null || data.Length == 0)
				return default( T );
			return (T)ObjectSerializer.Deserialize( KSZipHandler.Decompress( data ), typeof( T ) );
		}

		/// <summary>
		/// Версия БКС (базы комплекса) с сервера; пустая строка, если ее получить не удалось.
		/// </summary>
		public static string GetBksVersion()
		{
			try
			{
				ServerGetResult service = ServiceWrapper.GetService( SmartClientSettings.ConnectionString );
				if(!service.Success)
					return "";
				ServerQueryResult res = service.Service.GetBksVersion( SmartClientSettings.ConnectionString );
				if(!res.Success || res.Data == null)
				{
					ClientLogger.Error( String.Format( "Ошибка получения версии БКС. {0}", res.LogMessage ) );
					return "";
				}
				return res.Data.ToString();
			}
			catch(Exception ex)
			{
				ClientLogger.Error( "Ошибка получения версии БКС.", ex );
				return "";
			}
		}

		#endregion

		#region Фоновые операции

		public static void StartToWork( DoWorkEventHandler doWork, RunWorkerCompletedEventHandler completed, object argument )
		{
			BackgroundWorker worker = new BackgroundWorker();
			worker.DoWork += doWork;
			worker.RunWorkerCompleted += completed;
			worker.RunWorkerAsync( argument );
		}

		#endregion

		#region Файлы

		/// <summary>
		/// Очистка каталога протоколов пользователя (при входе в программу).
		/// </summary>
		public static void ClearProtocolsDirectory()
		{
			ClearDirectory( Mapper.DirPath( "PROTOCOLS" ) );
		}

		/// <summary>
		/// Наведение порядка в кэше после входа: удаляются временные файлы выгрузки и загрузки
		/// кэша, оставшиеся от прошлых сеансов.
		/// </summary>
		public static void ReorderChache()
		{
			ClearDirectory( Mapper.DirPath( "Temporary" ) );
		}

		private static void ClearDirectory( string path )
		{
			try
			{
				foreach(string file in Directory.GetFiles( path ))
					File.Delete( file );
				foreach(string dir in Directory.GetDirectories( path ))
					Directory.Delete( dir, true );
			}
			catch(Exception ex)
			{
				ClientLogger.Error( String.Format( "Ошибка очистки каталога [{0}].", path ), ex );
			}
		}

		/// <summary>
		/// Имя несуществующего файла рядом с данным: name.ext, name_1.ext, name_2.ext, ...
		/// </summary>
		public static string GetUniqueFileName( string fileName )
		{
			string dir = Path.GetDirectoryName( fileName ) ?? "";
			string name = Path.GetFileNameWithoutExtension( fileName );
			string ext = Path.GetExtension( fileName );
			string result = fileName;
			for(int i = 1; File.Exists( result ); i++)
				result = Path.Combine( dir, String.Format( "{0}_{1}{2}", name, i, ext ) );
			return result;
		}

		/// <summary>
		/// Имя файла с добавленным временем UTC: name_yyyyMMddHHmmssfff.ext.
		/// </summary>
		public static string GetUtcAppendedFileName( string fileName )
		{
			string dir = Path.GetDirectoryName( fileName ) ?? "";
			return Path.Combine( dir, String.Format( "{0}_{1:yyyyMMddHHmmssfff}{2}",
				Path.GetFileNameWithoutExtension( fileName ), DateTime.UtcNow, Path.GetExtension( fileName ) ) );
		}

		/// <summary>
		/// Открывает файл программой, связанной с его типом.
		/// </summary>
		public static void ShowDocument( string errorMessage, string fileName )
		{
			try
			{
				// Mono's shell execute stops at the failed direct start and never runs its xdg-open
				// handler, so under Unix the file goes to xdg-open itself.
				if(Environment.OSVersion.Platform == PlatformID.Unix)
					Process.Start( "xdg-open", "\"" + fileName + "\"" );
				else
					Process.Start( fileName );
			}
			catch(Exception ex)
			{
				ClientLogger.Error( String.Format( "{0} [{1}]", errorMessage, fileName ), ex );
				MessageBox.Show( String.Format( "{0}\r\n{1}", errorMessage, ex.Message ), "Ошибка",
					MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		#endregion
	}
}

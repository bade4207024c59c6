/*
 * Keeps program settings in static fields with defaults, reads them from an XML file under
 * Mapper.BasePath and writes them back, and builds the SQL connection string from them. Load
 * replaces a field only when its element exists and parses. Save rewrites the whole file but
 * leaves the stored login fields alone unless saveLogin is set or the file has none yet. Window
 * positions are held as strings keyed by form name and written under FormBounds. The password has
 * only a setter, is used only by ConnectionString, and Save never writes it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Настройки программы. Хранятся в файле smartbudget.config в профиле пользователя
	/// (Mapper.BasePath). Пароль в файл не записывается.
	/// </summary>
	public static class SmartClientSettings
	{
		private const string ConfigFileName = "smartbudget.config";
		private const string RootElement = "SmartBudgetSettings";

		private static string m_appServer = "http://localhost:1428/KSSmartService/KSSmartService.asmx";
		private static string m_sqlServer = "";
		private static string m_dataBase = "";
		private static string m_userName = "";
		private static string m_password = "";
		private static string m_complexName = "";
		private static bool m_authorized;
		private static int m_connectionTimeout = 15;
		/// <summary>
		/// 100000 ms is 100 seconds.
		/// </summary>
		private static int m_serviceTimeout = 100000;
		private static bool m_compressPrimary;
		private static bool m_forceComplexSettings;
		private static bool m_forceDates;
		private static bool m_forceDocumentSchema;
		private static bool m_forceNavigator;
		private static bool m_forceToolbar;
		private static bool m_lan = true;
		private static string m_readerDllPath = "";
		private static bool m_refreshDocumentList = true;
		private static bool m_tabbedMdiView;
		/// <summary>
		/// Each value holds "x,y,width,height,maximized", for example "10,20,800,600,1";
		/// SetFormBounds writes it and GetFormBounds reads it.
		/// </summary>
		private static readonly Dictionary<string, string> m_formBounds = new Dictionary<string, string>();

		#region Свойства

		/// <summary>
		/// Адрес web-сервиса (сервера приложений).
		/// </summary>
		public static string AppServer
		{
			get { return m_appServer; }
			set { m_appServer = value; }
		}

		public static string SqlServer
		{
			get { return m_sqlServer; }
			set { m_sqlServer = value; }
		}

		public static string DataBase
		{
			get { return m_dataBase; }
			set { m_dataBase = value; }
		}

		public static string UserName
		{
			get { return m_userName; }
			set { m_userName = value; }
		}

		/// <summary>
		/// The property is write-only: the value can be read back only through ConnectionString.
		/// </summary>
		public static string Password
		{
			set { m_password = value; }
		}

		/// <summary>
		/// Наименование комплекса, показывается на форме входа.
		/// </summary>
		public static string ComplexName
		{
			get { return m_complexName; }
			set { m_complexName = value; }
		}

		/// <summary>
		/// Пользователь вошел в программу (с сервером или в автономном режиме).
		/// </summary>
		public static bool Authorized
		{
			get { return m_authorized; }
			set { m_authorized = value; }
		}

		/// <summary>
		/// Таймаут подключения к SQL-серверу, с.
		/// </summary>
		public static int ConnectionTimeout
		{
			get { return m_connectionTimeout; }
			set { m_connectionTimeout = value; }
		}

		/// <summary>
		/// Таймаут вызова web-сервиса, мс.
		/// </summary>
		public static int ServiceTimeout
		{
			get { return m_serviceTimeout; }
			set { m_serviceTimeout = value; }
		}

		public static bool CompressPrimary
		{
			get { return m_compressPrimary; }
			set { m_compressPrimary = value; }
		}

		public static bool ForceComplexSettings
		{
			get { return m_forceComplexSettings; }
			set { m_forceComplexSettings = value; }
		}

		public static bool ForceDates
		{
			get { return m_forceDates; }
			set { m_forceDates = value; }
		}

		public static bool ForceDocumentSchema
		{
			get { return m_forceDocumentSchema; }
			set { m_forceDocumentSchema = value; }
		}

		public static bool ForceNavigator
		{
			get { return m_forceNavigator; }
			set { m_forceNavigator = value; }
		}

		public static bool ForceToolbar
		{
			get { return m_forceToolbar; }
			set { m_forceToolbar = value; }
		}

		/// <summary>
		/// Работа в локальной сети.
		/// </summary>
		public static bool Lan
		{
			get { return m_lan; }
			set { m_lan = value; }
		}

		/// <summary>
		/// Путь к библиотеке сканера платежных поручений.
		/// </summary>
		public static string ReaderDllPath
		{
			get { return m_readerDllPath; }
			set { m_readerDllPath = value; }
		}

		public static bool RefreshDocumentList
		{
			get { return m_refreshDocumentList; }
			set { m_refreshDocumentList = value; }
		}

		public static bool TabbedMdiView
		{
			get { return m_tabbedMdiView; }
			set { m_tabbedMdiView = value; }
		}

		/// <summary>
		/// Строка подключения к БД из введенных при входе данных.
		/// </summary>
		public static string ConnectionString
		{
			get
			{
				// The ?? "" keeps null out of the builder when a setter was given null.
				SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
				builder.DataSource = m_sqlServer ?? "";
				builder.InitialCatalog = m_dataBase ?? "";
				builder.UserID = m_userName ?? "";
				builder.Password = m_password ?? "";
				// ConnectTimeout is in seconds, the same unit as m_connectionTimeout.
				builder.ConnectTimeout = m_connectionTimeout;
				return builder.ConnectionString;
			}
		}

		#endregion

		private static string ConfigPath
		{
			get { return Path.Combine( Mapper.BasePath, ConfigFileName ); }
		}

		/// <summary>
		/// Читает настройки из файла. Если файла нет, остаются значения по умолчанию.
		/// </summary>
		public static void Load()
		{
			string path = ConfigPath;
			// A missing file is not an error: the values already in memory stay in place.
			if(!File.Exists( path ))
			{
				ClientLogger.Debug( String.Format( "Файл настроек не найден [{0}], используются настройки по умолчанию.", path ) );
				return;
			}
			// Fields are assigned one by one, so an exception partway through leaves the earlier
			// fields updated and the later ones unchanged.
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load( path );
				XmlElement root = doc.DocumentElement;
				// Each reader falls back to the field's current value, so a missing element leaves
				// the field as it was.
				m_appServer = ReadString( root, "AppServer", m_appServer );
				m_sqlServer = ReadString( root, "SqlServer", m_sqlServer );
				m_dataBase = ReadString( root, "DataBase", m_dataBase );
				m_userName = ReadString( root, "UserName", m_userName );
				m_complexName = ReadString( root, "ComplexName", m_complexName );
				m_connectionTimeout = ReadInt( root, "ConnectionTimeout", m_connectionTimeout );
				m_serviceTimeout = ReadInt( root, "ServiceTimeout", m_serviceTimeout );
				m_compressPrimary = ReadBool( root, "CompressPrimary", m_compressPrimary );
				m_forceComplexSettings = ReadBool( root, "ForceComplexSettings", m_forceComplexSettings );
				m_forceDates = ReadBool( root, "ForceDates", m_forceDates );
				m_forceDocumentSchema = ReadBool( root, "ForceDocumentSchema", m_forceDocumentSchema );
				m_forceNavigator = ReadBool( root, "ForceNavigator", m_forceNavigator );
				m_forceToolbar = ReadBool( root, "ForceToolbar", m_forceToolbar );
				m_lan = ReadBool( root, "Lan", m_lan );
				m_readerDllPath = ReadString( root, "ReaderDllPath", m_readerDllPath );
				m_refreshDocumentList = ReadBool( root, "RefreshDocumentList", m_refreshDocumentList );
				m_tabbedMdiView = ReadBool( root, "TabbedMdiView", m_tabbedMdiView );
				// The log level is kept in the same file but belongs to ClientLogger.
				ClientLogger.LogLevel = ReadString( root, "LogLevel", ClientLogger.LogLevel );
				// The dictionary is cleared before refilling so entries from an earlier load do
				// not remain; if two forms share a name, the last one wins.
				m_formBounds.Clear();
				foreach(XmlElement form in root.SelectNodes( "FormBounds/Form" ))
					m_formBounds[form.GetAttribute( "name" )] = form.InnerText;
			}
			catch(Exception ex)
			{
				ClientLogger.Error( String.Format( "Ошибка чтения файла настроек [{0}].", path ), ex );
			}
		}

		/// <summary>
		/// Записывает настройки в файл. Данные входа (сервер приложений, SQL-сервер, БД, имя
		/// пользователя) запоминаются только после успешной работы (saveLogin = true).
		/// </summary>
		public static void Save( bool saveLogin )
		{
			string path = ConfigPath;
			try
			{
				// An existing file is loaded first so that elements this class does not write are
				// kept; broken XML is logged and replaced with a new document.
				XmlDocument doc = new XmlDocument();
				if(File.Exists( path ))
				{
					try
					{
						doc.Load( path );
					}
					catch(XmlException ex)
					{
						ClientLogger.Error( "Файл настроек поврежден, записываем заново.", ex );
						doc = new XmlDocument();
					}
				}
				// A new or empty document gets its root element here, before anything is written.
				if(doc.DocumentElement == null)
					doc.AppendChild( doc.CreateElement( RootElement ) );
				XmlElement root = doc.DocumentElement;

				// The login fields are also written on the first save, when the file has no
				// AppServer element yet, so a new file always holds them.
				if(saveLogin || root.SelectSingleNode( "AppServer" ) == null)
				{
					Write( root, "AppServer", m_appServer );
					Write( root, "SqlServer", m_sqlServer );
					Write( root, "DataBase", m_dataBase );
					Write( root, "UserName", m_userName );
				}
				// ComplexName is written only on saveLogin, even on a first save.
				if(saveLogin)
					Write( root, "ComplexName", m_complexName );
				// Invariant culture matches ReadInt, so the number reads back the same in any
				// locale.
				Write( root, "ConnectionTimeout", m_connectionTimeout.ToString( CultureInfo.InvariantCulture ) );
				Write( root, "ServiceTimeout", m_serviceTimeout.ToString( CultureInfo.InvariantCulture ) );
				// bool.ToString gives "True" or "False", which Boolean.TryParse reads back.
				Write( root, "CompressPrimary", m_compressPrimary.ToString() );
				Write( root, "ForceComplexSettings", m_forceComplexSettings.ToString() );
				Write( root, "ForceDates", m_forceDates.ToString() );
				Write( root, "ForceDocumentSchema", m_forceDocumentSchema.ToString() );
				Write( root, "ForceNavigator", m_forceNavigator.ToString() );
				Write( root, "ForceToolbar", m_forceToolbar.ToString() );
				Write( root, "Lan", m_lan.ToString() );
				Write( root, "ReaderDllPath", m_readerDllPath );
				Write( root, "RefreshDocumentList", m_refreshDocumentList.ToString() );
				Write( root, "TabbedMdiView", m_tabbedMdiView.ToString() );
				Write( root, "LogLevel", ClientLogger.LogLevel );
				// The whole section is rebuilt, so entries no longer in the dictionary disappear
				// from the file.
				XmlNode bounds = root.SelectSingleNode( "FormBounds" );
				if(bounds != null)
					root.RemoveChild( bounds );
				bounds = root.AppendChild( doc.CreateElement( "FormBounds" ) );
				foreach(KeyValuePair<string, string> pair in m_formBounds)
				{
					XmlElement form = doc.CreateElement( "Form" );
					form.SetAttribute( "name", pair.Key );
					form.InnerText = pair.Value;
					bounds.AppendChild( form );
				}

				Directory.CreateDirectory( Path.GetDirectoryName( path ) );
				doc.Save( path );
			}
			catch(Exception ex)
			{
				ClientLogger.Error( String.Format( "Ошибка записи файла настроек [{0}].", path ), ex );
			}
		}

		/// <summary>
		/// Сохраненные положение и размер окна; false, если их нет.
		/// </summary>
		internal static bool GetFormBounds( string name, out Rectangle bounds, out bool maximized )
		{
			// The out values are set first, so every false return leaves Empty and false.
			bounds = Rectangle.Empty;
			maximized = false;
			string value;
			if(!m_formBounds.TryGetValue( name, out value ))
				return false;
			string[] parts = value.Split( ',' );
			int[] numbers = new int[4];
			// Exactly five parts are required: "10,20,800,600,1" gives Rectangle(10,20,800,600)
			// and maximized true, while "10,20,800,600" returns false.
			if(parts.Length != 5)
				return false;
			for(int i = 0; i < 4; i++)
				if(!Int32.TryParse( parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out numbers[i] ))
					return false;
			bounds = new Rectangle( numbers[0], numbers[1], numbers[2], numbers[3] );
			// Only the text "1" means maximized; anything else in the fifth part gives false.
			maximized = parts[4] == "1";
			return true;
		}

		internal static void SetFormBounds( string name, Rectangle bounds, bool maximized )
		{
			// The format is the one GetFormBounds expects, written with invariant culture so
			// parsing does not depend on the locale.
			m_formBounds[name] = String.Format( CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4}",
				bounds.X, bounds.Y, bounds.Width, bounds.Height, maximized ? 1 : 0 );
		}

		private static void Write( XmlElement root, string name, string value )
		{
			// An element is created on first use and reused later, so repeated saves do not
			// duplicate it.
			XmlNode node = root.SelectSingleNode( name );
			if(node == null)
				node = root.AppendChild( root.OwnerDocument.CreateElement( name ) );
			// Null or empty values become a self-closing element, which ReadString reads back as
			// "".
			if(String.IsNullOrEmpty( value ))
				((XmlElement)node).IsEmpty = true;
			else
				node.InnerText = value;
		}

		private static string ReadString( XmlElement root, string name, string defaultValue )
		{
			XmlNode node = root.SelectSingleNode( name );
			// Only a missing element gives the default; an empty element such as <SqlServer/>
			// returns "" and replaces the string field.
			return node == null ? defaultValue : node.InnerText.Trim();
		}

		private static int ReadInt( XmlElement root, string name, int defaultValue )
		{
			int value;
			// Empty or non-numeric text, for example "abc", falls back to the default.
			return Int32.TryParse( ReadString( root, name, "" ), NumberStyles.Integer, CultureInfo.InvariantCulture, out value )
				? value : defaultValue;
		}

		private static bool ReadBool( XmlElement root, string name, bool defaultValue )
		{
			bool value;
			// Boolean.TryParse accepts "true" or "False" in any case but rejects "1", which falls
			// back to the default.
			return Boolean.TryParse( ReadString( root, name, "" ), out value ) ? value : defaultValue;
		}
	}
}

using System;
using System.IO;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Пути локальных файлов программы. Все они лежат в профиле пользователя:
	/// BasePath - общий кэш и файл настроек, DirPath("") - кэш текущего пользователя комплекса.
	/// </summary>
	public static class Mapper
	{
		/// <summary>
		/// Корневой каталог локальных данных программы.
		/// </summary>
		public static string BasePath
		{
			get
			{
				string path = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ), "SmartBudget" );
				Directory.CreateDirectory( path );
				return path;
			}
		}

		/// <summary>
		/// Кэш текущего пользователя: отдельный для каждого сервера, БД и пользователя.
		/// </summary>
		private static string UserPath
		{
			get
			{
				string complex = String.Format( "{0}_{1}", SmartClientSettings.SqlServer, SmartClientSettings.DataBase );
				return Path.Combine( Path.Combine( BasePath, SafeName( complex ) ), SafeName( SmartClientSettings.UserName ) );
			}
		}

		private static string SafeName( string name )
		{
			name = (name ?? "").Trim().ToLower();
			foreach(char c in Path.GetInvalidFileNameChars())
				name = name.Replace( c, '_' );
			return name.Replace( '\\', '_' ).Replace( '/', '_' ).Replace( ':', '_' );
		}

		/// <summary>
		/// Каталог кэша текущего пользователя (создается при необходимости). Имя может содержать
		/// подкаталоги через '\'. Регистр имени не важен: используется уже существующий каталог.
		/// </summary>
		public static string DirPath( string name )
		{
			string path = UserPath;
			Directory.CreateDirectory( path );
			bool trailing = false;
			if(!String.IsNullOrEmpty( name ))
			{
				trailing = name.EndsWith( "\\" ) || name.EndsWith( "/" );
				foreach(string part in name.Split( new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries ))
				{
					path = FindDirectory( path, part );
					Directory.CreateDirectory( path );
				}
			}
			return trailing ? path + Path.DirectorySeparatorChar : path;
		}

		private static string FindDirectory( string parent, string name )
		{
			foreach(string dir in Directory.GetDirectories( parent ))
				if(String.Equals( Path.GetFileName( dir ), name, StringComparison.OrdinalIgnoreCase ))
					return dir;
			return Path.Combine( parent, name );
		}

		/// <summary>
		/// Файл в кэше текущего пользователя.
		/// </summary>
		public static string FilePath( string name )
		{
			return Path.Combine( DirPath( "" ), name );
		}

		/// <summary>
		/// Каталог сохраненных настроек списков (grid_view_&lt;code&gt;.xml).
		/// </summary>
		public static string LayoutPath( string code )
		{
			return DirPath( "Layouts" );
		}

		/// <summary>
		/// Каталог шаблонов печати и модулей отчетов (кэш печати).
		/// </summary>
		public static string RepPath()
		{
			string path = Path.Combine( BasePath, "new_rep" );
			Directory.CreateDirectory( path );
			return path;
		}
	}
}

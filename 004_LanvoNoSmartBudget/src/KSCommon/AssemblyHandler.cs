using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using LanvoNo.SmartBudget.Plugin;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Плагины и изображения из сборок программы.
	/// </summary>
	public static class AssemblyHandler
	{
		/// <summary>
		/// Плагин по имени вида "SmartBudget.ИмяПлагина": сборка SmartBudget, класс ИмяПлагина,
		/// реализующий IPluginInterface (регистр имени не важен). Null, если плагин не найден.
		/// </summary>
		public static IPluginInterface GetPluginInterface( string pluginName )
		{
			if(String.IsNullOrEmpty( pluginName ))
				return null;
			try
			{
				string assemblyName = "";
				string typeName = pluginName.Trim();
				int dot = typeName.IndexOf( '.' );
				if(dot > 0)
				{
					assemblyName = typeName.Substring( 0, dot );
					typeName = typeName.Substring( dot + 1 );
				}

				Assembly assembly = typeof( AssemblyHandler ).Assembly;
				if(assemblyName.Length > 0 &&
					!String.Equals( assemblyName, assembly.GetName().Name, StringComparison.OrdinalIgnoreCase ))
					assembly = Assembly.Load( assemblyName );

				foreach(Type type in assembly.GetTypes())
				{
					if(!type.IsClass || type.IsAbstract || !typeof( IPluginInterface ).IsAssignableFrom( type ))
						continue;
					if(String.Equals( type.Name, typeName, StringComparison.OrdinalIgnoreCase ) ||
						String.Equals( type.FullName, typeName, StringComparison.OrdinalIgnoreCase ))
						return (IPluginInterface)Activator.CreateInstance( type );
				}
				ClientLogger.Error( String.Format( "Плагин не найден [{0}].", pluginName ) );
			}
			catch(Exception ex)
			{
				ClientLogger.Error( String.Format( "Ошибка загрузки плагина [{0}].", pluginName ), ex );
			}
			return null;
		}

		/// <summary>
		/// Изображение из ресурсов программы по имени; null, если его нет.
		/// </summary>
		public static Image GetImage( string name )
		{
			try
			{
				Image image = LanvoNo.SmartBudget.Forms.Properties.Resources.ResourceManager.GetObject( name ) as Image;
				if(image != null)
					return image;
			}
			catch(Exception ex)
			{
				ClientLogger.Debug( String.Format( "Изображение не найдено в ресурсах [{0}]: {1}", name, ex.Message ) );
			}
			return GetImageFromAssembly( typeof( AssemblyHandler ).Assembly, name );
		}

		/// <summary>
		/// Иконка инструмента панели: изображение с именем iconName.
		/// </summary>
		public static Image GetToolIcon( string toolTag, string iconName )
		{
			Image image = GetImage( iconName );
			if(image == null)
				ClientLogger.Debug( String.Format( "Нет иконки [{0}] для инструмента [{1}].", iconName, toolTag ) );
			return image;
		}

		/// <summary>
		/// Изображение из встроенного ресурса сборки, имя которого оканчивается на imageName
		/// (с расширением или без); null, если его нет.
		/// </summary>
		public static Image GetImageFromAssembly( Assembly assembly, string imageName )
		{
			if(assembly == null || String.IsNullOrEmpty( imageName ))
				return null;
			foreach(string resource in assembly.GetManifestResourceNames())
			{
				string name = resource;
				if(!name.EndsWith( "." + imageName, StringComparison.OrdinalIgnoreCase ) &&
					!(Path.GetFileNameWithoutExtension( name ).EndsWith( "." + imageName, StringComparison.OrdinalIgnoreCase )
						&& !name.EndsWith( ".resources", StringComparison.OrdinalIgnoreCase )))
					continue;
				using(Stream stream = assembly.GetManifestResourceStream( resource ))
				{
					if(stream == null)
						continue;
					using(Image image = Image.FromStream( stream ))
						return new Bitmap( image );
				}
			}
			return null;
		}
	}
}

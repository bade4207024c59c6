/*
 * Loads an object's toolbar menu as a DataSet, either from the file cache or from the web service,
 * and turns its first table into tools on an UltraToolbarsManager. PrepareToolBarManager fills the
 * ObjectManagerParams that both loaders use. Whichever loader succeeds stores its DataSet in
 * m_menu, and BuildToolBar reads only that field, so it has to run after a load. Each menu row
 * becomes one root tool plus one instance, placed either in its parent popup or on the first
 * toolbar.
 */
using System;
using System.Data;
using Infragistics.Win.UltraWinToolbars;
using KSCommon.Services;
using LanvoNo.SmartBudget.WelraLor;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Панель инструментов объекта из GET_DOC_MENU (кэш Toolbars\Toolbar_&lt;code&gt;\toolbar.xml, папка на объект, как ее показывает менеджер кэша).
	/// Строки меню: TOOL_KEY, PARENT_KEY (подменю), CAPTION, TOOL_TYPE (BUTTON или POPUP),
	/// TAG (строка вызова плагина), ICON, ACCESS (нужные права), FIRST_IN_GROUP.
	/// operationArguments: код меню, visibility1, visibility2.
	/// </summary>
	public class ToolBarManager : IManagableObject
	{
		private readonly ObjectManagerParams m_managerParams;
		private readonly string m_navigatorLink;
		/// <summary>
		/// Null until a loader succeeds; BuildToolBar does nothing while it is null or has no
		/// tables.
		/// </summary>
		private DataSet m_menu;

		private ToolBarManager( ObjectManagerParams managerParams, string navigatorLink )
		{
			m_managerParams = managerParams;
			m_navigatorLink = navigatorLink;
		}

		/// <summary>
		/// Менеджер панели объекта code; navigatorLink - ссылка шлюза навигатора (меню варианта
		/// объекта), forceDownload - загрузить с сервера, минуя кэш.
		/// </summary>
		public static ToolBarManager PrepareToolBarManager( string code, bool forceDownload, string navigatorLink )
		{
			ObjectManagerParams managerParams = new ObjectManagerParams();
			managerParams.connectionString = SmartClientSettings.ConnectionString;
			// A navigator link gives each object variant its own cache file: code PLAN with link
			// 12 becomes toolbar_12.xml inside the folder Mapper.DirPath returns for
			// Toolbars\Toolbar_PLAN\.
			string fileName = Misc.IsStringEmpty( navigatorLink )
				? "toolbar.xml"
				: String.Format( "toolbar_{0}.xml", navigatorLink );
			managerParams.fileName = Mapper.DirPath( String.Format( "Toolbars\\Toolbar_{0}\\", code ) ) + fileName;
			managerParams.isDownloadForced = forceDownload || SmartClientSettings.ForceToolbar;
			// GetFromWebService reads these by position: the code first, then the two fixed values
			// passed on unchanged.
			managerParams.operationArguments = new string[] { code, "1", "16" };
			return new ToolBarManager( managerParams, navigatorLink );
		}

		public ObjectManagerParams ManagerParams
		{
			get { return m_managerParams; }
		}

		public object GetFromFileCache()
		{
			m_menu = ObjectManager.ReadCache( m_managerParams, typeof( DataSet ) ) as DataSet;
			return m_menu;
		}

		public object GetFromWebService( KSSmartService service )
		{
			string[] args = m_managerParams.operationArguments;
			ClientLogger.Debug( String.Format( "Получение панели инструментов [{0}] через Web-сервис.", args[0] ) );
			ServerQueryResult result = service.GetToolbar( m_managerParams.connectionString, args[0], args[1], args[2], m_navigatorLink );
			// On a failed check, m_menu keeps its previous value and null is returned.
			if(!ObjectManager.CheckServiceResult( m_managerParams, result, "получении панели инструментов" ))
				return null;
			m_menu = Utils.UnPackData<DataSet>( result.Data as byte[] );
			return m_menu;
		}

		/// <summary>
		/// Добавляет инструменты меню на первую панель менеджера. Инструмент, которому нужны права,
		/// которых нет в objectAccess, недоступен.
		/// </summary>
		public void BuildToolBar( UltraToolbarsManager manager, int objectAccess )
		{
			if(m_menu == null || m_menu.Tables.Count == 0)
				return;

			UltraToolbar toolbar;
			if(manager.Toolbars.Count > 0)
				toolbar = manager.Toolbars[0];
			else
			{
				// When the manager has no toolbar yet, one is created and keyed by the menu code.
				toolbar = new UltraToolbar( m_managerParams.operationArguments[0] );
				manager.Toolbars.Add( toolbar );
			}

			foreach(DataRow row in m_menu.Tables[0].Rows)
			{
				string key = Convert.ToString( row["TOOL_KEY"] ).Trim();
				// Rows with an empty key are skipped. So are rows whose key is already registered
				// in the manager, whether by an earlier row or an earlier build, so building twice
				// adds nothing new.
				if(key.Length == 0 || manager.Tools.IndexOf( key ) >= 0)
					continue;

				string tag = Convert.ToString( row["TAG"] ).Trim();
				bool popup = String.Equals( Convert.ToString( row["TOOL_TYPE"] ).Trim(), "POPUP", StringComparison.OrdinalIgnoreCase );
				ToolBase tool = popup ? (ToolBase)new PopupMenuTool( key ) : new ButtonTool( key );
				string caption = Convert.ToString( row["CAPTION"] );
				tool.SharedProps.Caption = caption;
				// The tooltip drops '&' mnemonic markers: "&Save" shows as "Save".
				tool.SharedProps.ToolTipText = caption.Replace( "&", "" );
				int access = row["ACCESS"] == DBNull.Value ? 0 : Convert.ToInt32( row["ACCESS"] );
				// A tool is enabled only when every required right bit is present. ACCESS 6 with
				// objectAccess 4 gives 4 != 6, so the tool is disabled; ACCESS 0 or NULL is always
				// enabled.
				tool.SharedProps.Enabled = (access & objectAccess) == access;
				string icon = Convert.ToString( row["ICON"] ).Trim();
				if(icon.Length > 0)
					tool.SharedProps.AppearancesSmall.Appearance.Image = AssemblyHandler.GetToolIcon( tag, icon );
				if(tag.Length > 0)
					tool.Tag = tag;
				manager.Tools.Add( tool );

				string parentKey = Convert.ToString( row["PARENT_KEY"] ).Trim();
				// The parent popup must come from an earlier row. An unknown parent key, or one
				// naming a non-popup tool, puts the instance on the toolbar instead.
				PopupMenuTool parent = parentKey.Length > 0 ? manager.Tools[parentKey] as PopupMenuTool : null;
				ToolBase instance = parent != null ? parent.Tools.AddTool( key ) : toolbar.Tools.AddTool( key );
				// The tag is set on the instance as well as on the root tool.
				if(tag.Length > 0)
					instance.Tag = tag;
				instance.InstanceProps.IsFirstInGroup =
					row["FIRST_IN_GROUP"] != DBNull.Value && Convert.ToInt32( row["FIRST_IN_GROUP"] ) != 0;
			}
		}
	}
}

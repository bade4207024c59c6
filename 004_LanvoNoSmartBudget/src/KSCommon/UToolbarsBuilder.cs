using System.Drawing;
using Infragistics.Win.UltraWinToolbars;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Построение меню и панелей инструментов UltraToolbarsManager из кода.
	/// </summary>
	public static class UToolbarsBuilder
	{
		/// <summary>
		/// Новая панель (в менеджер не добавляется).
		/// </summary>
		public static UltraToolbar CreateToolbarObject( UltraToolbarsManager manager, UToolbarType type, string key, string text )
		{
			UltraToolbar toolbar = new UltraToolbar( key );
			toolbar.Text = text;
			if(type == UToolbarType.MenuBarTool)
				toolbar.IsMainMenuBar = true;
			return toolbar;
		}

		public static ToolBase CreateToolBase( UToolsType type, string key, string caption )
		{
			return CreateToolBase( type, key, caption, null );
		}

		/// <summary>
		/// Новый корневой инструмент заданного типа с подписью и (необязательно) изображением.
		/// </summary>
		public static ToolBase CreateToolBase( UToolsType type, string key, string caption, object image )
		{
			ToolBase tool;
			switch(type)
			{
				case UToolsType.PopupMenuTool:
					tool = new PopupMenuTool( key );
					break;
				case UToolsType.MdiWindowListTool:
					tool = new MdiWindowListTool( key );
					break;
				default:
					tool = new StateButtonTool( key );
					break;
			}
			tool.SharedProps.Caption = caption;
			if(image is Image)
				tool.SharedProps.AppearancesSmall.Appearance.Image = image;
			return tool;
		}

		/// <summary>
		/// Группа взаимоисключающих кнопок-переключателей.
		/// </summary>
		public static void AddOptionGroup( UltraToolbarsManager manager, string optionSetKey, bool allowAllUp, params string[] toolKeys )
		{
			manager.OptionSets.Add( allowAllUp, optionSetKey );
			foreach(string key in toolKeys)
			{
				StateButtonTool tool = manager.Tools[key] as StateButtonTool;
				if(tool != null)
					tool.OptionSetKey = optionSetKey;
			}
		}

		/// <summary>
		/// Добавляет в подменю экземпляры корневых инструментов.
		/// </summary>
		public static void FillPopup( UltraToolbarsManager manager, string popupKey, params string[] toolKeys )
		{
			PopupMenuTool popup = manager.Tools[popupKey] as PopupMenuTool;
			if(popup == null)
				return;
			foreach(string key in toolKeys)
				popup.Tools.AddTool( key );
		}

		/// <summary>
		/// Добавляет на панель экземпляры корневых инструментов.
		/// </summary>
		public static void FillToolbar( UltraToolbarsManager manager, string toolbarKey, params string[] toolKeys )
		{
			foreach(UltraToolbar toolbar in manager.Toolbars)
				if(toolbar.Key == toolbarKey)
				{
					foreach(string key in toolKeys)
						toolbar.Tools.AddTool( key );
					return;
				}
		}
	}
}

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Типы инструментов, создаваемых UToolbarsBuilder.CreateToolBase.
	/// </summary>
	public enum UToolsType
	{
		PopupMenuTool,
		MdiWindowListTool,
		OptionSetTool
	}
}

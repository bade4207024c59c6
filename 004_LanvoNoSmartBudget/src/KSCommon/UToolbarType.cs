namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Типы панелей, создаваемых UToolbarsBuilder.CreateToolbarObject.
	/// </summary>
	public enum UToolbarType
	{
		MenuBarTool
	}
}

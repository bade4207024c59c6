namespace LanvoNo.SmartBudget.Plugin
{
	/// <summary>
	/// Интерфейс модуля (плагина), вызываемого из панели инструментов по строке вызова.
	/// </summary>
	public interface IPluginInterface
	{
		object Execute( object[] callParameters );
	}
}

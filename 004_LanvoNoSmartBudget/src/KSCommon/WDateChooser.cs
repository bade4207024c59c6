namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Поле даты документа.
	/// </summary>
	public class WDateChooser : ControlTemplate
	{
		public void SetContent(ControlContent content)
		{
		}
	}
}

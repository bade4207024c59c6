using LanvoNo.SmartBudget.Classes;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Текстовое поле документа, в том числе со ссылкой на справочник.
	/// </summary>
	public class WWebTextBox : ControlTemplate
	{
		public void SetContent(ControlContent content)
		{
		}

		public void SetDictionaryValue(Dictionary dictionary)
		{
		}
	}
}

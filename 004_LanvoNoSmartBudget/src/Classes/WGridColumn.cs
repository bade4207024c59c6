using Infragistics.Win.UltraWinGrid;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Classes
{
	/// <summary>
	/// Колонка табличной части документа.
	/// </summary>
	public class WGridColumn : ControlTemplate
	{
		public void BindGrid(UltraGrid grid)
		{
		}
	}
}

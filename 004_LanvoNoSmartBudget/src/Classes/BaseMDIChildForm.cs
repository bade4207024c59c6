namespace LanvoNo.SmartBudget.Classes
{
	/// <summary>
	/// Базовая форма дочерних окон главного окна (навигатор, списки документов, печать).
	/// </summary>
	public class BaseMDIChildForm : BoundsStorableForm
	{
	}
}

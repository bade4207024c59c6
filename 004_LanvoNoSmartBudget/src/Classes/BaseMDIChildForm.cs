using System.Windows.Forms;

namespace LanvoNo.SmartBudget.Classes
{
	/// <summary>
	/// Базовая форма дочерних окон главного окна (навигатор, списки документов, печать):
	/// окно открывается внутри главного окна, если оно есть. Окно, показываемое как диалог,
	/// дочерним не делается.
	/// </summary>
	public class BaseMDIChildForm : BoundsStorableForm
	{
		public BaseMDIChildForm()
			: this( false )
		{
		}

		public BaseMDIChildForm( bool isDialogForm )
		{
			if(isDialogForm)
				return;
			Form mainForm = Application.OpenForms["FormMain"];
			if(mainForm != null && mainForm.IsMdiContainer)
				MdiParent = mainForm;
		}
	}
}

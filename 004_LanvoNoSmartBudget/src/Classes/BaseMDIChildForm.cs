using System;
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

		/// <summary>
		/// Если окно при закрытии завершает программу (Application.Exit), Mono успевает закрыть
		/// главное окно раньше него, и удаление уже закрытого дочернего окна из главного падает.
		/// Тогда окно, которого уже нет в главном окне, закрывается без этого удаления.
		/// </summary>
		protected override void OnClosed( EventArgs e )
		{
			if(MdiParent != null && Parent == null)
				return;
			base.OnClosed( e );
		}
	}
}

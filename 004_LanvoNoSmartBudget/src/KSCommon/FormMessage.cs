/*
 * Builds a fixed-size wait window, centered on screen, with a caption, a centered message and no
 * window buttons. The constructor only builds the form, so the caller must show it and close it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Окно ожидания: заголовок и текст, без кнопок. Закрывается вызывающим кодом.
	/// </summary>
	public class FormMessage : Form
	{
		private readonly Label m_label;

		public FormMessage( string caption, string message )
		{
			m_label = new Label();
			m_label.Dock = DockStyle.Fill;
			m_label.TextAlign = ContentAlignment.MiddleCenter;
			m_label.Text = message;

			Text = caption;
			ClientSize = new Size( 320, 80 );
			FormBorderStyle = FormBorderStyle.FixedDialog;
			// With no control box there is no close button or system menu, so only code can close
			// the window.
			ControlBox = false;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			UseWaitCursor = true;
			Controls.Add( m_label );
		}
	}
}

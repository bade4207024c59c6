// Stand-in for the Infragistics WinForms controls (Infragistics.Win.UltraWinProgressBar): the
// progress bar on System.Windows.Forms.ProgressBar, raising ValueChanged when its value moves.
using System;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinProgressBar
{
	public enum ProgressBarStyle { Default, Segmented, Continuous }

	public class UltraProgressBar : ProgressBar
	{
		private ProgressBarStyle m_style;

		public event EventHandler ValueChanged;

		public new int Value
		{
			get { return base.Value; }
			set
			{
				if (base.Value == value)
					return;
				base.Value = value;
				OnValueChanged();
			}
		}

		public new void PerformStep()
		{
			base.PerformStep();
			OnValueChanged();
		}

		public new ProgressBarStyle Style
		{
			get { return m_style; }
			set
			{
				m_style = value;
				base.Style = value == ProgressBarStyle.Continuous ? System.Windows.Forms.ProgressBarStyle.Continuous : System.Windows.Forms.ProgressBarStyle.Blocks;
			}
		}

		private void OnValueChanged()
		{
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}
	}
}

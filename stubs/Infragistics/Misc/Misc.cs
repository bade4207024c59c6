// Stand-in for the Infragistics WinForms controls (Infragistics.Win.Misc): button, label and
// group box on their System.Windows.Forms counterparts; styles are stored, appearance is applied.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.Misc
{
	public enum GroupBoxViewStyle { Default, Standard, Office2000, Office2003, XP, VisualStudio2005, Office2007 }

	public class UltraButton : Button
	{
		/// <summary>
		/// ButtonStyle is only stored here and never changes how the button is drawn, unlike the
		/// Infragistics button, which renders in that style.
		/// </summary>
		public UIElementButtonStyle ButtonStyle { get; set; }

		public Color BackColorInternal
		{
			get { return BackColor; }
			set { BackColor = value; }
		}
	}

	public class UltraLabel : Label
	{
		private Infragistics.Win.Appearance m_appearance;

		public new Infragistics.Win.Appearance Appearance
		{
			get { return m_appearance; }
			set
			{
				m_appearance = value;
				if (value == null)
					return;
				value.ApplyTo(this);
				if (value.TextHAlign == HAlign.Center)
					TextAlign = value.TextVAlign == VAlign.Middle ? ContentAlignment.MiddleCenter : ContentAlignment.TopCenter;
				else if (value.TextHAlign == HAlign.Right)
					TextAlign = value.TextVAlign == VAlign.Middle ? ContentAlignment.MiddleRight : ContentAlignment.TopRight;
				else if (value.TextVAlign == VAlign.Middle)
					TextAlign = ContentAlignment.MiddleLeft;
			}
		}
	}

	public class UltraGroupBox : GroupBox, ISupportInitialize
	{
		public GroupBoxViewStyle ViewStyle { get; set; }

		public Color BackColorInternal
		{
			get { return BackColor; }
			set { BackColor = value; }
		}

		public void BeginInit() { }

		public void EndInit() { }
	}
}

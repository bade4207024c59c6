// Stand-in for the Infragistics WinForms controls (Infragistics.Win): the appearance object the
// designers fill and the stand-in controls apply (colours, bold/underline font, image).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	public class Appearance
	{
		private Color m_backColor = Color.Empty;
		private Color m_foreColor = Color.Empty;
		private object m_image;
		private HAlign m_textHAlign;
		private FontData m_fontData;

		// Raised when a value the controls draw changes, so an owner can repaint.
		internal event EventHandler Changed;

		public Color BackColor { get { return m_backColor; } set { m_backColor = value; OnChanged(); } }
		public Color BackColor2 { get; set; }
		public GradientStyle BackGradientStyle { get; set; }
		public GradientAlignment BackGradientAlignment { get; set; }
		public Color BorderColor { get; set; }
		public Color ForeColor { get { return m_foreColor; } set { m_foreColor = value; OnChanged(); } }
		public object Image { get { return m_image; } set { m_image = value; OnChanged(); } }
		public HAlign ImageHAlign { get; set; }
		public VAlign ImageVAlign { get; set; }
		public HAlign TextHAlign { get { return m_textHAlign; } set { m_textHAlign = value; OnChanged(); } }
		public string TextHAlignAsString { get { return m_textHAlign.ToString(); } set { m_textHAlign = (HAlign)Enum.Parse(typeof(HAlign), value); } }
		public VAlign TextVAlign { get; set; }
		public string TextVAlignAsString { get { return TextVAlign.ToString(); } set { TextVAlign = (VAlign)Enum.Parse(typeof(VAlign), value); } }
		public TextTrimming TextTrimming { get; set; }
		public Alpha ThemedElementAlpha { get; set; }

		public FontData FontData
		{
			get
			{
				if (m_fontData == null)
					m_fontData = new FontData(this);
				return m_fontData;
			}
		}

		internal void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		// The image as a picture: an Image itself, or a string key (or index) into the owner's image list.
		internal Image GetImage(ImageList images)
		{
			Image image = m_image as Image;
			if (image != null || m_image == null || images == null)
				return image;
			string key = m_image as string;
			if (key != null)
				return images.Images.ContainsKey(key) ? images.Images[key] : null;
			if (m_image is int && (int)m_image >= 0 && (int)m_image < images.Images.Count)
				return images.Images[(int)m_image];
			return null;
		}

		// The given font with this appearance's FontData applied (the same font when nothing is set).
		internal Font GetFont(Font baseFont)
		{
			if (m_fontData == null || baseFont == null)
				return baseFont;
			return m_fontData.Apply(baseFont);
		}

		// Applies the appearance (if any) to a control and returns it.
		internal static Appearance Apply(Appearance appearance, Control control)
		{
			if (appearance != null)
				appearance.ApplyTo(control);
			return appearance;
		}

		// Applies the colours and font to a control; unset values leave the control's own.
		internal void ApplyTo(Control control)
		{
			if (!m_backColor.IsEmpty)
				control.BackColor = m_backColor;
			if (!m_foreColor.IsEmpty)
				control.ForeColor = m_foreColor;
			Font font = GetFont(control.Font);
			if (font != control.Font)
				control.Font = font;
		}
	}

	public class FontData
	{
		private readonly Appearance m_owner;
		private DefaultableBoolean m_bold;
		private DefaultableBoolean m_underline;
		private string m_name;
		private float m_sizeInPoints;

		internal FontData(Appearance owner)
		{
			m_owner = owner;
		}

		public DefaultableBoolean Bold { get { return m_bold; } set { m_bold = value; m_owner.OnChanged(); } }
		public DefaultableBoolean Underline { get { return m_underline; } set { m_underline = value; m_owner.OnChanged(); } }
		public string BoldAsString { get { return m_bold.ToString(); } set { Bold = (DefaultableBoolean)Enum.Parse(typeof(DefaultableBoolean), value); } }
		public string Name { get { return m_name; } set { m_name = value; m_owner.OnChanged(); } }
		public float SizeInPoints { get { return m_sizeInPoints; } set { m_sizeInPoints = value; m_owner.OnChanged(); } }

		internal Font Apply(Font baseFont)
		{
			if (m_bold == DefaultableBoolean.Default && m_underline == DefaultableBoolean.Default && m_name == null && m_sizeInPoints <= 0)
				return baseFont;
			FontStyle style = baseFont.Style;
			if (m_bold != DefaultableBoolean.Default)
				style = m_bold == DefaultableBoolean.True ? style | FontStyle.Bold : style & ~FontStyle.Bold;
			if (m_underline != DefaultableBoolean.Default)
				style = m_underline == DefaultableBoolean.True ? style | FontStyle.Underline : style & ~FontStyle.Underline;
			return new Font(m_name ?? baseFont.FontFamily.Name, m_sizeInPoints > 0 ? m_sizeInPoints : baseFont.SizeInPoints, style);
		}
	}

	public static class Office2007ColorTable
	{
		// Only remembered: the stand-in controls draw with the system colours.
		public static Office2007ColorScheme ColorScheme { get; set; }
	}
}

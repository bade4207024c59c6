// Stand-in for the Infragistics WinForms controls (Infragistics.Win): the shared enumerations
// the client names. Values are stored by the stand-in controls; only those the client uses exist.
namespace Infragistics.Win
{
	public enum DefaultableBoolean { Default, True, False }

	public enum Alpha { Default, Opaque, Transparent, UseAlphaLevel }

	public enum DropDownStyle { Default, DropDown, DropDownList }

	public enum EmbeddableElementDisplayStyle { Default, Standard, Flat, Office2000, OfficeXP, Office2003, VisualStudio2005, Office2007 }

	public enum GlyphStyle { Default, Standard, Circle }

	public enum GradientAlignment { Default, Element, Container, Client, Form }

	public enum GradientStyle { Default, None, Vertical, Horizontal, BackwardDiagonal, ForwardDiagonal, Elliptical, Rectangular, Circular }

	public enum HAlign { Default, Left, Center, Right }

	public enum VAlign { Default, Top, Middle, Bottom }

	public enum HeaderStyle { Default, Standard, XPThemed, WindowsXPCommand, WindowsVista }

	public enum Office2007ColorScheme { Blue, Black, Silver }

	public enum TextTrimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }

	public enum ToolTipImage { Default, None, Info, Error, Warning, Custom }

	public enum UIElementBorderStyle { Default, None, Solid, Dotted, Dashed, Raised, Inset, RaisedSoft, InsetSoft, Etched, Rounded1, Rounded4 }

	public enum UIElementButtonStyle
	{
		Default, Button, Button3D, Flat, FlatBorderless, Borderless, Office2003CheckBox, VisualStudio2005Button,
		WindowsVista, WindowsVistaButton, Office2007RibbonButton
	}
}

namespace Infragistics.Win.UltraWinTabs
{
	public enum ScrollArrowStyle { Default, Standard, VisualStudio, WindowsXP }
}

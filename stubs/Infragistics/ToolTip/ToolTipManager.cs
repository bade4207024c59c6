// Stand-in for the Infragistics WinForms controls (Infragistics.Win.UltraWinToolTip): the tooltip
// manager component; its settings are kept for the controls that show tooltips.
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinToolTip
{
	public class UltraToolTipManager : Component
	{
		public UltraToolTipManager(IContainer container)
		{
			container.Add(this);
		}

		public int AutoPopDelay { get; set; }
		public Control ContainingControl { get; set; }
		public ToolTipImage ToolTipImage { get; set; }
		public string ToolTipTitle { get; set; }
	}
}

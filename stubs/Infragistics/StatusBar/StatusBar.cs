// Stand-in for the Infragistics WinForms controls (Infragistics.Win.UltraWinStatusBar): the status
// bar on a StatusStrip, text panels as labels and progress panels as progress bars.
using System;
using Infragistics.Shared;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinStatusBar
{
	public enum PanelSizingMode { Fixed, Automatic, Spring, Adjustable }

	public enum PanelStyle { Text, AutoStatusText, Progress, ProgressBar }

	public enum ViewStyle { Default, Standard, WindowsXP, OutlookExpress, Office2003, VisualStudio2005, Office2007 }

	public class ProgressBarInfo
	{
		private readonly UltraStatusPanel m_panel;
		private int m_maximum = 100;
		private int m_value;
		private string m_label;

		internal ProgressBarInfo(UltraStatusPanel panel)
		{
			m_panel = panel;
		}

		public int Maximum { get { return m_maximum; } set { m_maximum = value; m_panel.Refresh(); } }
		public int Value { get { return m_value; } set { m_value = value; m_panel.Refresh(); } }
		public string Label { get { return m_label; } set { m_label = value; m_panel.Refresh(); } }
		/// <summary>
		/// SegmentWidth is only stored, and the strip progress bar ignores it, whereas the
		/// Infragistics bar draws segments of this width.
		/// </summary>
		public int SegmentWidth { get; set; }
	}

	public class UltraStatusPanel
	{
		private string m_text;
		private string m_toolTipText;
		private bool m_visible = true;
		private int m_width = 100;
		private PanelStyle m_style;
		private PanelSizingMode m_sizingMode;
		private readonly ProgressBarInfo m_progressBarInfo;

		// The strip items that show this panel while it belongs to a status bar.
		private ToolStripStatusLabel m_label;
		private ToolStripProgressBar m_progressBar;

		public UltraStatusPanel()
		{
			m_progressBarInfo = new ProgressBarInfo(this);
		}

		public string Key { get; set; }
		public string ToolTipText { get { return m_toolTipText; } set { m_toolTipText = value; Refresh(); } }
		/// <summary>
		/// WrapText is only stored, and the label never wraps, whereas the Infragistics panel wraps
		/// its text when this is True.
		/// </summary>
		public DefaultableBoolean WrapText { get; set; }
		public ProgressBarInfo ProgressBarInfo { get { return m_progressBarInfo; } }

		public string Text { get { return m_text; } set { m_text = value; Refresh(); } }
		public bool Visible { get { return m_visible; } set { m_visible = value; Refresh(); } }
		public int Width { get { return m_width; } set { m_width = value; Refresh(); } }
		/// <summary>
		/// AutoStatusText is shown here like plain Text, so the panel never picks up menu and tool
		/// help text as the Infragistics panel does.
		/// </summary>
		public PanelStyle Style { get { return m_style; } set { m_style = value; Refresh(); } }
		public PanelSizingMode SizingMode { get { return m_sizingMode; } set { m_sizingMode = value; Refresh(); } }

		private bool IsProgress
		{
			get { return m_style == PanelStyle.Progress || m_style == PanelStyle.ProgressBar; }
		}

		// Adds the items of this panel to a strip.
		internal void AddTo(StatusStrip strip)
		{
			m_label = new ToolStripStatusLabel();
			m_label.TextAlign = ContentAlignment.MiddleLeft;
			m_label.BorderSides = ToolStripStatusLabelBorderSides.All;
			m_label.BorderStyle = Border3DStyle.SunkenOuter;
			m_progressBar = new ToolStripProgressBar();
			strip.Items.Add(m_progressBar);
			strip.Items.Add(m_label);
			Refresh();
		}

		internal void Refresh()
		{
			if (m_label == null)
				return;
			bool progress = IsProgress;
			m_progressBar.Visible = m_visible && progress;
			m_label.Visible = m_visible && (!progress || !string.IsNullOrEmpty(m_progressBarInfo.Label));
			m_label.Text = progress ? m_progressBarInfo.Label : m_text;
			m_label.ToolTipText = m_toolTipText;
			m_label.Spring = !progress && m_sizingMode == PanelSizingMode.Spring;
			m_label.AutoSize = progress || m_sizingMode == PanelSizingMode.Automatic;
			if (!m_label.AutoSize && !m_label.Spring)
				m_label.Width = m_width;
			if (progress)
			{
				m_progressBar.Maximum = Math.Max(m_progressBarInfo.Maximum, 0);
				m_progressBar.Value = Math.Min(Math.Max(m_progressBarInfo.Value, 0), m_progressBar.Maximum);
				m_progressBar.Width = m_width;
			}
		}
	}

	public class PanelsCollection : ItemsCollection<UltraStatusPanel>
	{
		private readonly UltraStatusBar m_owner;

		internal PanelsCollection(UltraStatusBar owner)
		{
			m_owner = owner;
		}

		public void AddRange(UltraStatusPanel[] panels)
		{
			foreach (UltraStatusPanel panel in panels)
			{
				List.Add(panel);
				panel.AddTo(m_owner);
			}
		}
	}

	public class UltraStatusBar : StatusStrip
	{
		private readonly PanelsCollection m_panels;

		public UltraStatusBar()
		{
			m_panels = new PanelsCollection(this);
			SizingGrip = false;
			ShowItemToolTips = true;
		}

		public PanelsCollection Panels { get { return m_panels; } }

		public ViewStyle ViewStyle { get; set; }
	}
}

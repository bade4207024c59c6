// Stand-in for the Infragistics WinForms controls (Infragistics.Win.UltraWinTabbedMdi): the tabbed
// MDI manager. While enabled it shows a strip of tabs above the MDI client, one per child window
// (clicking a tab activates that window), with a close button for the active one, and the children
// fill the MDI client without border or caption; disabled, the strip is hidden and the children are
// ordinary MDI windows again.
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabs;

namespace Infragistics.Win.UltraWinTabbedMdi
{
	[Flags]
	public enum DefaultableTabScrollButtons { Default = 0, None = 1, NextPrevious = 2, FirstLast = 4, Thumb = 8 }

	public enum MdiTabDragStyle { Default, None, WithinGroup, WithinAndAcrossGroups }

	public static class Resources
	{
		public static ResourceCustomizer Customizer { get; } = new ResourceCustomizer();
	}

	public class MdiTabGroupSettings
	{
		public ScrollArrowStyle ScrollArrowStyle { get; set; }
		public DefaultableTabScrollButtons ScrollButtons { get; set; }
		public DefaultableBoolean ShowTabListButton { get; set; }
	}

	public class MdiTabSettings
	{
		public MdiTabDragStyle AllowDrag { get; set; }
		public DefaultableBoolean DisplayFormIcon { get; set; }
		public DefaultableBoolean HotTrack { get; set; }
	}

	public class UltraTabbedMdiManager : Component, ISupportInitialize
	{
		private readonly MdiTabGroupSettings m_tabGroupSettings = new MdiTabGroupSettings();
		private readonly MdiTabSettings m_tabSettings = new MdiTabSettings();
		private readonly ToolStrip m_strip = new ToolStrip();
		private Form m_mdiParent;
		private bool m_enabled = true;
		private bool m_initializing;

		public UltraTabbedMdiManager(IContainer container)
		{
			m_strip.GripStyle = ToolStripGripStyle.Hidden;
			m_strip.Dock = DockStyle.Top;
			if (container != null)
				container.Add(this);
		}

		public MdiTabGroupSettings TabGroupSettings { get { return m_tabGroupSettings; } }
		public MdiTabSettings TabSettings { get { return m_tabSettings; } }
		public DefaultableBoolean AllowNestedTabGroups { get; set; }
		public int SplitterWidth { get; set; }

		public Form MdiParent
		{
			get { return m_mdiParent; }
			set
			{
				if (m_mdiParent != null)
				{
					m_mdiParent.MdiChildActivate -= OnMdiChildActivate;
					m_mdiParent.Controls.Remove(m_strip);
				}
				m_mdiParent = value;
				if (value != null)
					value.MdiChildActivate += OnMdiChildActivate;
				Attach();
			}
		}

		public bool Enabled
		{
			get { return m_enabled; }
			set
			{
				m_enabled = value;
				if (m_mdiParent == null)
					return;
				foreach (Form child in m_mdiParent.MdiChildren)
					Tab(child, value);
				Refresh();
			}
		}

		// Not Mono's maximized MDI window: its caption buttons would close the form from inside Mono's title bar code
		private static void Tab(Form child, bool tabbed)
		{
			child.WindowState = FormWindowState.Normal;
			child.FormBorderStyle = tabbed ? FormBorderStyle.None : FormBorderStyle.Sizable;
			child.Dock = tabbed ? DockStyle.Fill : DockStyle.None;
		}

		// Puts the strip on the MDI parent, between its docked toolbars and the MDI client.
		private void Attach()
		{
			if (m_initializing || m_mdiParent == null || m_strip.Parent == m_mdiParent)
				return;
			m_mdiParent.Controls.Add(m_strip);
			m_strip.BringToFront();
			// The strip follows the children as they come, change caption and go
			foreach (MdiClient client in m_mdiParent.Controls.OfType<MdiClient>())
			{
				client.ControlAdded += delegate(object sender, ControlEventArgs e) { e.Control.TextChanged += delegate { Refresh(); }; };
				client.ControlRemoved += delegate { Refresh(); };
			}
			Refresh();
		}

		private void OnMdiChildActivate(object sender, EventArgs e)
		{
			Form active = m_mdiParent.ActiveMdiChild;
			if (m_enabled && active != null && active.Dock != DockStyle.Fill)
				Tab(active, true);
			Refresh();
		}

		// One checked button for the active child, one button for each other child.
		private void Refresh()
		{
			m_strip.Items.Clear();
			m_strip.Visible = m_enabled && m_mdiParent != null && m_mdiParent.MdiChildren.Length > 0;
			if (!m_strip.Visible)
				return;
			foreach (Form child in m_mdiParent.MdiChildren)
			{
				Form window = child;
				ToolStripButton tab = new ToolStripButton(window.Text);
				tab.Checked = window == m_mdiParent.ActiveMdiChild;
				tab.Click += delegate { window.Activate(); };
				m_strip.Items.Add(tab);
			}
			// The close button closes the form active when it is pressed as its own close box would (FormClosing may cancel it)
			ToolStripButton close = new ToolStripButton("×");
			close.Alignment = ToolStripItemAlignment.Right;
			close.ToolTipText = "Закрыть";
			close.Enabled = m_mdiParent.ActiveMdiChild != null;
			close.Click += delegate { m_mdiParent.ActiveMdiChild.Close(); };
			m_strip.Items.Add(close);
		}

		public void BeginInit()
		{
			m_initializing = true;
		}

		public void EndInit()
		{
			m_initializing = false;
			Attach();
		}
	}
}

// Stand-in for the Infragistics WinForms controls (Infragistics.Win.UltraWinTabControl): the tab
// control and the tab strip on a System.Windows.Forms.TabControl. Each visible tab is a TabPage
// holding the tab's page control; hiding a tab takes its TabPage out. The shared controls page is
// shown with the active tab: its controls join the tab's page behind the page's own controls, or
// the page itself fills a tab that has no page of its own (the tab strip).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinTabControl
{
	/// <summary>
	/// Builds the tabs on a standard WinForms TabControl, so the styles declared here, ViewStyle
	/// and ShowTabListButton are only stored and every value draws the same plain tabs, unlike
	/// Infragistics, whose styles change how the tabs look.
	/// </summary>
	public enum UltraTabControlStyle { Default, Flat, Wizard, Excel, PropertyPage, VisualStudio, VisualStudio2005, VisualStudio2005Lower, Office2007Ribbon }

	public enum ViewStyle { Default, Standard, Office2003, VisualStudio2005, Office2007 }

	public class ActiveTabChangedEventArgs : EventArgs
	{
		private readonly UltraTab m_tab;

		public ActiveTabChangedEventArgs(UltraTab tab)
		{
			m_tab = tab;
		}

		public UltraTab Tab { get { return m_tab; } }
	}

	public delegate void ActiveTabChangedEventHandler(object sender, ActiveTabChangedEventArgs e);

	public class UltraTabPageControl : Panel
	{
	}

	public class UltraTabSharedControlsPage : UltraTabPageControl
	{
	}

	public class UltraTab
	{
		private bool m_visible = true;
		private bool m_enabled = true;
		private string m_text;
		private UltraTabPageControl m_tabPage;

		internal UltraTabControlBase Owner;
		internal readonly TabPage Page = new TabPage();

		public int Index { get { return Owner == null ? -1 : Owner.Tabs.IndexOf(this); } }

		public string Text
		{
			get { return m_text; }
			set { m_text = value; Page.Text = value; }
		}

		public UltraTabPageControl TabPage
		{
			get { return m_tabPage; }
			set { m_tabPage = value; if (Owner != null) Owner.Arrange(); }
		}

		public bool Visible
		{
			get { return m_visible; }
			set { m_visible = value; if (Owner != null) Owner.Arrange(); }
		}

		public bool Enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; Page.Enabled = value; }
		}
	}

	public class UltraTabsCollection : ItemsCollection<UltraTab>
	{
		private readonly UltraTabControlBase m_owner;

		internal UltraTabsCollection(UltraTabControlBase owner)
		{
			m_owner = owner;
		}

		internal int IndexOf(UltraTab tab)
		{
			return List.IndexOf(tab);
		}

		public void AddRange(UltraTab[] tabs)
		{
			foreach (UltraTab tab in tabs)
				tab.Owner = m_owner;
			List.AddRange(tabs);
			m_owner.Arrange();
		}
	}

	public class VisibleTabsCollection : IEnumerable<UltraTab>
	{
		private readonly UltraTabControlBase m_owner;

		internal VisibleTabsCollection(UltraTabControlBase owner)
		{
			m_owner = owner;
		}

		// The first visible and enabled tab, or null.
		public UltraTab FirstSelectableTab
		{
			get
			{
				foreach (UltraTab tab in this)
					if (tab.Enabled)
						return tab;
				return null;
			}
		}

		public IEnumerator<UltraTab> GetEnumerator()
		{
			foreach (UltraTab tab in m_owner.Tabs)
				if (tab.Visible)
					yield return tab;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public abstract class UltraTabControlBase : Control, ISupportInitialize
	{
		private readonly TabControl m_tabControl = new TabControl();
		private readonly UltraTabsCollection m_tabs;
		private UltraTabSharedControlsPage m_sharedControlsPage;
		private UltraTab m_activeTab;
		// The shared page's controls, which move to the active tab's page.
		private readonly List<Control> m_sharedControls = new List<Control>();
		private bool m_initializing;
		private bool m_arranging;

		protected UltraTabControlBase()
		{
			m_tabs = new UltraTabsCollection(this);
			m_tabControl.Dock = DockStyle.Fill;
			m_tabControl.Selecting += delegate(object sender, TabControlCancelEventArgs e)
			{
				UltraTab tab = FindTab(e.TabPage);
				if (tab != null && !tab.Enabled)
					e.Cancel = true;
			};
			m_tabControl.SelectedIndexChanged += delegate { if (!m_arranging) OnSelected(); };
			Controls.Add(m_tabControl);
		}

		public event ActiveTabChangedEventHandler ActiveTabChanged;

		public UltraTabsCollection Tabs { get { return m_tabs; } }
		public VisibleTabsCollection VisibleTabs { get { return new VisibleTabsCollection(this); } }

		public UltraTab ActiveTab { get { return FindTab(m_tabControl.SelectedTab); } }

		public UltraTab SelectedTab
		{
			get { return ActiveTab; }
			set
			{
				if (value != null && value.Visible)
					m_tabControl.SelectedTab = value.Page;
			}
		}

		public UltraTabSharedControlsPage SharedControlsPage
		{
			get { return m_sharedControlsPage; }
			set
			{
				UltraTabSharedControlsPage old = m_sharedControlsPage;
				m_sharedControlsPage = value;
				if (old != null && value != null && old != value)
					while (old.Controls.Count > 0)
						value.Controls.Add(old.Controls[0]);
				Arrange();
			}
		}

		// The controls shown on every tab.
		public Control.ControlCollection SharedControls
		{
			get
			{
				if (m_sharedControlsPage == null)
					m_sharedControlsPage = new UltraTabSharedControlsPage();
				return m_sharedControlsPage.Controls;
			}
		}

		public UltraTabControlStyle Style { get; set; }
		public ViewStyle ViewStyle { get; set; }
		public DefaultableBoolean ShowTabListButton { get; set; }

		private UltraTab FindTab(TabPage page)
		{
			foreach (UltraTab tab in m_tabs)
				if (tab.Page == page)
					return tab;
			return null;
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			// Page controls wait hidden until they are moved into their tabs.
			if (e.Control is UltraTabPageControl)
				e.Control.Visible = false;
		}

		// Puts the visible tabs' pages into the tab control, in the tabs' order.
		internal void Arrange()
		{
			if (m_initializing || m_arranging)
				return;
			m_arranging = true;
			try
			{
				UltraTab active = ActiveTab;
				int index = 0;
				foreach (UltraTab tab in m_tabs)
				{
					if (tab.TabPage != null && tab.TabPage.Parent != tab.Page)
					{
						tab.TabPage.Dock = DockStyle.Fill;
						tab.Page.Controls.Add(tab.TabPage);
						tab.TabPage.Visible = true;
					}
					bool shown = m_tabControl.TabPages.Contains(tab.Page);
					if (tab.Visible && !shown)
						m_tabControl.TabPages.Insert(index, tab.Page);
					else if (!tab.Visible && shown)
						m_tabControl.TabPages.Remove(tab.Page);
					if (tab.Visible)
						index++;
				}
				if (active != null && active.Visible)
					m_tabControl.SelectedTab = active.Page;
				else if (VisibleTabs.FirstSelectableTab != null)
					m_tabControl.SelectedTab = VisibleTabs.FirstSelectableTab.Page;
			}
			finally
			{
				m_arranging = false;
			}
			OnSelected();
		}

		// Shows the shared controls with the active tab and raises ActiveTabChanged when it changed.
		private void OnSelected()
		{
			UltraTab active = ActiveTab;
			if (m_sharedControlsPage != null && active != null)
			{
				if (active.TabPage != null)
				{
					foreach (Control control in m_sharedControlsPage.Controls)
						if (!m_sharedControls.Contains(control))
							m_sharedControls.Add(control);
					foreach (Control control in m_sharedControls)
					{
						active.TabPage.Controls.Add(control);
						control.SendToBack();
					}
				}
				else
				{
					m_sharedControlsPage.Dock = DockStyle.Fill;
					active.Page.Controls.Add(m_sharedControlsPage);
					m_sharedControlsPage.Visible = true;
				}
			}
			if (active == m_activeTab)
				return;
			m_activeTab = active;
			if (ActiveTabChanged != null && active != null)
				ActiveTabChanged(this, new ActiveTabChangedEventArgs(active));
		}

		public void BeginInit()
		{
			m_initializing = true;
		}

		public void EndInit()
		{
			m_initializing = false;
			Arrange();
		}
	}

	public class UltraTabControl : UltraTabControlBase
	{
	}

	public class UltraTabStripControl : UltraTabControlBase
	{
	}
}

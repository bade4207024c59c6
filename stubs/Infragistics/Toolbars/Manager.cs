// Stand-in for the Infragistics WinForms controls (Infragistics.Win.UltraWinToolbars): the toolbars
// manager. It builds one ToolStrip per toolbar (a MenuStrip for the main menu bar) in its Top dock
// area, keeps the strip items in step with the tools' SharedProps and raises ToolClick when a
// button, menu item or the button part of a segmented popup is clicked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Builds plain WinForms ToolStrips and MenuStrips for the toolbars, so the toolbar style, menu
	/// animation, customization and large-image settings declared here are only stored and change
	/// nothing on screen, unlike Infragistics, where they change how toolbars and menus look and
	/// behave.
	/// </summary>
	public enum DockedPosition { Left, Right, Top, Bottom }

	public enum MenuAnimationStyle { Default, None, Random, Unfold, Slide, Fade, SlideDown }

	[Flags]
	public enum RuntimeCustomizationOptions { None = 0, AllowCustomizeDialog = 1, AllowToolbarCustomization = 2, AllowAltClickToolDragging = 4 }

	public enum ToolbarStyle { Default, Office2000, OfficeXP, Office2003, VisualStudio2005, Office2007 }

	public class ToolClickEventArgs : EventArgs
	{
		private readonly ToolBase m_tool;

		public ToolClickEventArgs(ToolBase tool)
		{
			m_tool = tool;
		}

		public ToolBase Tool { get { return m_tool; } }
	}

	public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);

	public static class Resources
	{
		public static ResourceCustomizer Customizer { get; } = new ResourceCustomizer();
	}

	public class ToolbarSettings
	{
		public DefaultableBoolean AllowCustomize { get; set; }
		public DefaultableBoolean AllowDockBottom { get; set; }
		public DefaultableBoolean AllowDockLeft { get; set; }
		public DefaultableBoolean AllowDockRight { get; set; }
		public DefaultableBoolean AllowDockTop { get; set; }
		public DefaultableBoolean AllowFloating { get; set; }
		public DefaultableBoolean AllowHiding { get; set; }
		public DefaultableBoolean UseLargeImages { get; set; }
	}

	public class UltraToolbar
	{
		private readonly string m_key;
		private readonly ToolsCollection m_tools;
		private readonly ToolbarSettings m_settings = new ToolbarSettings();

		internal UltraToolbarsManager Manager;
		// The strip showing this toolbar once built.
		internal ToolStrip Strip;

		public UltraToolbar(string key)
		{
			m_key = key;
			m_tools = new ToolsCollection(this);
		}

		public string Key { get { return m_key; } }
		public ToolsCollection Tools { get { return m_tools; } }
		public ToolbarSettings Settings { get { return m_settings; } }
		public string Text { get; set; }
		public int DockedColumn { get; set; }
		public int DockedRow { get; set; }
		public Point FloatingLocation { get; set; }
		public Size FloatingSize { get; set; }

		// Shown as the form's menu bar (a MenuStrip) instead of a toolbar.
		public bool IsMainMenuBar { get; set; }

		public int Height
		{
			get { return Strip != null ? Strip.Height : 25; }
		}
	}

	public class ToolbarsCollection : ItemsCollection<UltraToolbar>
	{
		private readonly UltraToolbarsManager m_manager;

		internal ToolbarsCollection(UltraToolbarsManager manager)
		{
			m_manager = manager;
		}

		public int Add(UltraToolbar toolbar)
		{
			toolbar.Manager = m_manager;
			List.Add(toolbar);
			m_manager.Rebuild();
			return List.Count - 1;
		}

		public void AddRange(UltraToolbar[] toolbars)
		{
			foreach (UltraToolbar toolbar in toolbars)
				toolbar.Manager = m_manager;
			List.AddRange(toolbars);
			m_manager.Rebuild();
		}
	}

	// A group of state buttons of which at most one is checked (exactly one unless AllowAllUp).
	public class OptionSet
	{
		internal OptionSet(string key, bool allowAllUp)
		{
			Key = key;
			AllowAllUp = allowAllUp;
		}

		public string Key { get; private set; }
		public bool AllowAllUp { get; set; }
	}

	public class OptionSetCollection : ItemsCollection<OptionSet>
	{
		public OptionSet Add(bool allowAllUp, string key)
		{
			OptionSet optionSet = new OptionSet(key, allowAllUp);
			List.Add(optionSet);
			return optionSet;
		}

		// The option set with the key, or null.
		public OptionSet this[string key]
		{
			get { return List.Find(o => string.Equals(o.Key, key, StringComparison.OrdinalIgnoreCase)); }
		}
	}

	public class UltraToolbarsDockArea : Control
	{
		private DockedPosition m_dockedPosition;
		private UltraToolbarsManager m_manager;

		public DockedPosition DockedPosition
		{
			get { return m_dockedPosition; }
			set
			{
				m_dockedPosition = value;
				switch (value)
				{
					case DockedPosition.Left: Dock = DockStyle.Left; break;
					case DockedPosition.Right: Dock = DockStyle.Right; break;
					case DockedPosition.Bottom: Dock = DockStyle.Bottom; break;
					default: Dock = DockStyle.Top; break;
				}
			}
		}

		public UltraToolbarsManager ToolbarsManager
		{
			get { return m_manager; }
			set
			{
				m_manager = value;
				if (value != null)
					value.AddDockArea(this);
			}
		}

		// Shows the strips, the first on top, and takes their height (or nothing when empty).
		internal void SetStrips(List<ToolStrip> strips, bool visible)
		{
			SuspendLayout();
			Controls.Clear();
			int height = 0;
			for (int i = strips.Count - 1; i >= 0; i--)
			{
				strips[i].Dock = DockStyle.Top;
				Controls.Add(strips[i]);
			}
			foreach (ToolStrip strip in strips)
				height += strip.PreferredSize.Height;
			if (m_dockedPosition == DockedPosition.Top || m_dockedPosition == DockedPosition.Bottom)
				Height = visible ? height : 0;
			ResumeLayout(true);
		}
	}

	public class UltraToolbarsManager : Component, ISupportInitialize
	{
		private readonly RootToolsCollection m_tools;
		private readonly ToolbarsCollection m_toolbars;
		private readonly ToolbarSettings m_toolbarSettings = new ToolbarSettings();
		private readonly OptionSetCollection m_optionSets = new OptionSetCollection();
		private readonly List<UltraToolbarsDockArea> m_dockAreas = new List<UltraToolbarsDockArea>();
		// The strip item of every tool instance shown.
		private readonly Dictionary<ToolBase, ToolStripItem> m_items = new Dictionary<ToolBase, ToolStripItem>();
		private bool m_initializing;
		private bool m_visible = true;
		private ToolBase m_activeTool;

		public UltraToolbarsManager(IContainer container)
		{
			m_tools = new RootToolsCollection(this);
			m_toolbars = new ToolbarsCollection(this);
			MdiMergeable = true;
			if (container != null)
				container.Add(this);
		}

		public event ToolClickEventHandler ToolClick;

		public RootToolsCollection Tools { get { return m_tools; } }
		public ToolbarsCollection Toolbars { get { return m_toolbars; } }
		public ToolbarSettings ToolbarSettings { get { return m_toolbarSettings; } }
		public OptionSetCollection OptionSets { get { return m_optionSets; } }

		// The tool being clicked (during ToolClick) or last clicked.
		public ToolBase ActiveTool { get { return m_activeTool; } }

		public ImageList ImageListSmall { get; set; }
		public ContainerControl DockWithinContainer { get; set; }

		// Toolbars stay in their own form: nothing is merged into an MDI parent's toolbars.
		public bool MdiMergeable { get; set; }
		/// <summary>
		/// Always null in this stub, unlike Infragistics, where a merged child form's manager
		/// returns the manager of its MDI parent.
		/// </summary>
		public UltraToolbarsManager MdiParentManager { get { return null; } }

		public void RefreshMerge()
		{
			Rebuild();
		}

		public bool Visible
		{
			get { return m_visible; }
			set { m_visible = value; Rebuild(); }
		}

		public DefaultableBoolean AlwaysShowMenusExpanded { get; set; }
		public int DesignerFlags { get; set; }
		public bool LockToolbars { get; set; }
		public MenuAnimationStyle MenuAnimationStyle { get; set; }
		public bool Office2007UICompatibility { get; set; }
		public RuntimeCustomizationOptions RuntimeCustomizationOptions { get; set; }
		public int ShowFullMenusDelay { get; set; }
		public bool ShowQuickCustomizeButton { get; set; }
		public bool ShowShortcutsInToolTips { get; set; }
		public ToolbarStyle Style { get; set; }

		public void BeginInit()
		{
			m_initializing = true;
		}

		public void EndInit()
		{
			m_initializing = false;
			Rebuild();
		}

		internal void AddDockArea(UltraToolbarsDockArea area)
		{
			if (!m_dockAreas.Contains(area))
				m_dockAreas.Add(area);
			Rebuild();
		}

		// Builds the strips again from the toolbars and their tools.
		internal void Rebuild()
		{
			if (m_initializing)
				return;
			// Only the Top dock area is filled, with every toolbar stacked in Toolbars order, and
			// nothing is built while no Top area is registered; other dock areas stay empty and
			// toolbars never float, unlike Infragistics, which places each toolbar by its docked
			// position, row and column.
			UltraToolbarsDockArea top = m_dockAreas.Find(a => a.DockedPosition == DockedPosition.Top);
			if (top == null)
				return;
			m_items.Clear();
			List<ToolStrip> strips = new List<ToolStrip>();
			foreach (UltraToolbar toolbar in m_toolbars)
			{
				ToolStrip strip = toolbar.IsMainMenuBar ? new MenuStrip() : new ToolStrip();
				strip.GripStyle = ToolStripGripStyle.Hidden;
				strip.ShowItemToolTips = true;
				strip.Text = toolbar.Text;
				strip.Visible = m_visible;
				AddItems(strip.Items, toolbar.Tools, !toolbar.IsMainMenuBar);
				toolbar.Strip = strip;
				strips.Add(strip);
			}
			top.SetStrips(strips, m_visible);
			UpdateTools(null);
		}

		private void AddItems(ToolStripItemCollection items, ToolsCollection tools, bool onToolbar)
		{
			foreach (ToolBase tool in tools)
			{
				if (tool.InstanceProps.IsFirstInGroup && items.Count > 0)
					items.Add(new ToolStripSeparator());
				ToolStripItem item = CreateItem(tool, onToolbar);
				m_items[tool] = item;
				items.Add(item);
			}
		}

		private ToolStripItem CreateItem(ToolBase tool, bool onToolbar)
		{
			PopupMenuTool popup = tool as PopupMenuTool;
			if (popup != null)
			{
				ToolStripDropDownItem dropDown = !onToolbar ? new ToolStripMenuItem()
					: popup.Segmented ? (ToolStripDropDownItem)new ToolStripSplitButton() : new ToolStripDropDownButton();
				if (dropDown is ToolStripSplitButton)
					((ToolStripSplitButton)dropDown).ButtonClick += delegate { OnToolClick(tool); };
				AddItems(dropDown.DropDownItems, popup.ShownTools, false);
				return dropDown;
			}
			if (tool is MdiWindowListTool)
			{
				ToolStripMenuItem list = new ToolStripMenuItem();
				list.DropDownItems.Add(new ToolStripMenuItem());
				list.DropDownOpening += delegate { FillWindowList(list); };
				return list;
			}
			ToolStripItem item = onToolbar ? (ToolStripItem)new ToolStripButton() : new ToolStripMenuItem();
			item.Click += delegate { OnToolClick(tool); };
			return item;
		}

		// One item per child window of the MDI parent; clicking it activates that window.
		private void FillWindowList(ToolStripMenuItem list)
		{
			list.DropDownItems.Clear();
			Form form = DockWithinContainer as Form;
			if (form == null || form.MdiChildren.Length == 0)
			{
				list.DropDownItems.Add(new ToolStripMenuItem("(нет окон)") { Enabled = false });
				return;
			}
			foreach (Form child in form.MdiChildren)
			{
				Form window = child;
				ToolStripMenuItem item = new ToolStripMenuItem(window.Text);
				item.Checked = window == form.ActiveMdiChild;
				item.Click += delegate { window.Activate(); };
				list.DropDownItems.Add(item);
			}
		}

		private void OnToolClick(ToolBase tool)
		{
			StateButtonTool state = tool as StateButtonTool;
			if (state != null)
			{
				OptionSet optionSet = string.IsNullOrEmpty(state.OptionSetKey) ? null : m_optionSets[state.OptionSetKey];
				state.Checked = optionSet != null && !optionSet.AllowAllUp ? true : !state.Checked;
			}
			m_activeTool = tool;
			if (ToolClick != null)
				ToolClick(this, new ToolClickEventArgs(tool));
		}

		// Shows the SharedProps of the tools with the key (all tools when null) on their items.
		internal void UpdateTools(string key)
		{
			foreach (KeyValuePair<ToolBase, ToolStripItem> pair in m_items)
			{
				if (key != null && !string.Equals(pair.Key.Key, key, StringComparison.OrdinalIgnoreCase))
					continue;
				SharedProps props = pair.Key.SharedProps;
				ToolStripItem item = pair.Value;
				// The image comes only from the shared small appearance; per-instance appearances
				// and AppearancesLarge are not read here, unlike Infragistics, where an instance
				// appearance takes precedence over the shared one.
				Image image = props.AppearancesSmall.Current == null ? null : props.AppearancesSmall.Current.GetImage(ImageListSmall);
				item.Text = props.Caption ?? pair.Key.Key;
				item.ToolTipText = props.ToolTipText;
				item.Enabled = props.Enabled;
				item.Visible = props.Visible;
				item.Image = image;
				bool onToolbar = item is ToolStripButton || item is ToolStripDropDownButton || item is ToolStripSplitButton;
				switch (props.DisplayStyle)
				{
					case ToolDisplayStyle.ImageOnlyOnToolbars:
						item.DisplayStyle = onToolbar && image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.ImageAndText;
						break;
					case ToolDisplayStyle.TextOnlyAlways:
						item.DisplayStyle = ToolStripItemDisplayStyle.Text;
						break;
					case ToolDisplayStyle.TextOnlyInMenus:
						item.DisplayStyle = onToolbar ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Text;
						break;
					default:
						item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
						break;
				}
				StateButtonTool state = pair.Key as StateButtonTool;
				if (state != null)
				{
					if (item is ToolStripButton)
						((ToolStripButton)item).Checked = state.Checked;
					else if (item is ToolStripMenuItem)
						((ToolStripMenuItem)item).Checked = state.Checked;
				}
			}
		}
	}
}

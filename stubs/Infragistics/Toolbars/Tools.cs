// Stand-in for the Infragistics WinForms controls (Infragistics.Win.UltraWinToolbars): tools and
// their collections. A tool added to the manager's Tools is a root tool; a tool with the same key
// in a toolbar or popup menu is an instance that shares the root tool's SharedProps (matched by
// key when read, so designers may add instances before the root tools). Tag is per tool; keys are
// compared without regard to case.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Infragistics.Shared;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinToolbars
{
	public enum ToolDisplayStyle { Default, DefaultForToolType, ImageOnlyOnToolbars, TextOnlyAlways, TextOnlyInMenus, ImageAndText }

	public enum DropDownArrowStyle { Default, None, Standard, Segmented, ThreeDots }

	public class AppearancesSmall
	{
		private readonly SharedProps m_owner;
		private Infragistics.Win.Appearance m_appearance;

		internal AppearancesSmall(SharedProps owner)
		{
			m_owner = owner;
		}

		public Infragistics.Win.Appearance Appearance
		{
			get
			{
				if (m_appearance == null)
					Appearance = new Infragistics.Win.Appearance();
				return m_appearance;
			}
			set
			{
				m_appearance = value;
				if (value != null && m_owner != null)
					value.Changed += delegate { m_owner.OnChanged(); };
				if (m_owner != null)
					m_owner.OnChanged();
			}
		}

		internal Infragistics.Win.Appearance Current { get { return m_appearance; } }
	}

	public class AppearancesLarge
	{
		private Infragistics.Win.Appearance m_appearance;

		public Infragistics.Win.Appearance Appearance
		{
			get
			{
				if (m_appearance == null)
					m_appearance = new Infragistics.Win.Appearance();
				return m_appearance;
			}
		}
	}

	public class SharedProps
	{
		private readonly ToolBase m_tool;
		private readonly AppearancesSmall m_appearancesSmall;
		private readonly AppearancesLarge m_appearancesLarge = new AppearancesLarge();
		private string m_caption;
		private string m_toolTipText;
		private bool m_enabled = true;
		private bool m_visible = true;
		private ToolDisplayStyle m_displayStyle;

		internal SharedProps(ToolBase tool)
		{
			m_tool = tool;
			m_appearancesSmall = new AppearancesSmall(this);
		}

		public string Caption { get { return m_caption; } set { m_caption = value; OnChanged(); } }
		public string ToolTipText { get { return m_toolTipText; } set { m_toolTipText = value; OnChanged(); } }
		public bool Enabled { get { return m_enabled; } set { m_enabled = value; OnChanged(); } }
		public bool Visible { get { return m_visible; } set { m_visible = value; OnChanged(); } }
		public ToolDisplayStyle DisplayStyle { get { return m_displayStyle; } set { m_displayStyle = value; OnChanged(); } }
		public AppearancesSmall AppearancesSmall { get { return m_appearancesSmall; } }
		public AppearancesLarge AppearancesLarge { get { return m_appearancesLarge; } }
		public string CustomizerCaption { get; set; }
		public string AccessibleName { get; set; }

		internal void OnChanged()
		{
			UltraToolbarsManager manager = m_tool.Manager;
			if (manager != null)
				manager.UpdateTools(m_tool.Key);
		}
	}

	public class InstanceProps
	{
		private readonly ToolBase m_tool;
		private bool m_isFirstInGroup;
		private AppearancesSmall m_appearancesSmall;

		internal InstanceProps(ToolBase tool)
		{
			m_tool = tool;
		}

		// A separator is drawn before the tool.
		public bool IsFirstInGroup
		{
			get { return m_isFirstInGroup; }
			set
			{
				m_isFirstInGroup = value;
				if (m_tool.Manager != null)
					m_tool.Manager.Rebuild();
			}
		}

		public AppearancesSmall AppearancesSmall
		{
			get
			{
				if (m_appearancesSmall == null)
					m_appearancesSmall = new AppearancesSmall(null);
				return m_appearancesSmall;
			}
		}
	}

	public abstract class ToolBase
	{
		private readonly string m_key;
		private readonly SharedProps m_sharedProps;
		private readonly InstanceProps m_instanceProps;

		// The manager (root tools) or the collection (instances) the tool belongs to.
		internal UltraToolbarsManager RootOf;
		internal ToolsCollection Collection;

		protected ToolBase(string key)
		{
			m_key = key;
			m_sharedProps = new SharedProps(this);
			m_instanceProps = new InstanceProps(this);
		}

		public string Key { get { return m_key; } }
		public object Tag { get; set; }
		public InstanceProps InstanceProps { get { return m_instanceProps; } }

		// The root tool's props for an instance whose root tool is known, else the tool's own.
		public SharedProps SharedProps
		{
			get
			{
				ToolBase root = Root;
				return root == null || root == this ? m_sharedProps : root.m_sharedProps;
			}
		}

		public SharedProps SharedPropsInternal { get { return SharedProps; } }

		internal UltraToolbarsManager Manager
		{
			get
			{
				if (RootOf != null)
					return RootOf;
				return Collection == null ? null : Collection.Manager;
			}
		}

		// The root tool with this tool's key, or null while there is none.
		internal ToolBase Root
		{
			get
			{
				if (RootOf != null)
					return this;
				UltraToolbarsManager manager = Manager;
				return manager == null ? null : manager.Tools[m_key];
			}
		}

		// A new instance of this tool, of the same kind and key.
		internal ToolBase CreateInstance()
		{
			return (ToolBase)Activator.CreateInstance(GetType(), m_key);
		}
	}

	public class ButtonTool : ToolBase
	{
		public ButtonTool(string key)
			: base(key)
		{
		}
	}

	public class StateButtonTool : ToolBase
	{
		private bool m_checked;

		public StateButtonTool(string key)
			: base(key)
		{
		}

		// Shared by the root tool and its instances; in an option set checking one unchecks the others.
		public bool Checked
		{
			get
			{
				ToolBase root = Root;
				return root is StateButtonTool && root != this ? ((StateButtonTool)root).Checked : m_checked;
			}
			set
			{
				StateButtonTool root = Root as StateButtonTool;
				if (root != null && root != this)
				{
					root.Checked = value;
					return;
				}
				m_checked = value;
				UltraToolbarsManager manager = Manager;
				if (manager == null)
					return;
				if (value && !string.IsNullOrEmpty(OptionSetKey))
					foreach (ToolBase tool in manager.Tools)
					{
						StateButtonTool other = tool as StateButtonTool;
						if (other != null && other != this && other.OptionSetKey == OptionSetKey)
							other.m_checked = false;
					}
				manager.UpdateTools(null);
			}
		}

		public string OptionSetKey { get; set; }
	}

	public class PopupMenuSettings
	{
		public Infragistics.Win.Appearance Appearance { get; set; }
		public ToolDisplayStyle ToolDisplayStyle { get; set; }
	}

	public class PopupMenuTool : ToolBase
	{
		private readonly ToolsCollection m_tools;
		private readonly PopupMenuSettings m_settings = new PopupMenuSettings();

		public PopupMenuTool(string key)
			: base(key)
		{
			m_tools = new ToolsCollection(this);
		}

		public ToolsCollection Tools { get { return m_tools; } }
		public PopupMenuSettings Settings { get { return m_settings; } }
		public DropDownArrowStyle DropDownArrowStyle { get; set; }

		// The button part raises ToolClick: the root popup's style, which the designers set.
		internal bool Segmented
		{
			get { return ((Root as PopupMenuTool) ?? this).DropDownArrowStyle == DropDownArrowStyle.Segmented; }
		}

		// The tools shown: the root popup's, which the designers fill.
		internal ToolsCollection ShownTools
		{
			get
			{
				PopupMenuTool root = Root as PopupMenuTool;
				return root != null && root.m_tools.Count > 0 ? root.m_tools : m_tools;
			}
		}
	}

	// The list of the MDI parent's child windows, shown as menu items.
	public class MdiWindowListTool : ToolBase
	{
		public MdiWindowListTool(string key)
			: base(key)
		{
		}
	}

	public class ToolsCollection : ItemsCollection<ToolBase>
	{
		private readonly object m_owner;

		internal ToolsCollection(object owner)
		{
			m_owner = owner;
		}

		internal UltraToolbarsManager Manager
		{
			get
			{
				if (m_owner is UltraToolbarsManager)
					return (UltraToolbarsManager)m_owner;
				if (m_owner is UltraToolbar)
					return ((UltraToolbar)m_owner).Manager;
				return m_owner is ToolBase ? ((ToolBase)m_owner).Manager : null;
			}
		}

		// The tool with the key, or null.
		public ToolBase this[string key]
		{
			get
			{
				int index = IndexOf(key);
				return index < 0 ? null : List[index];
			}
		}

		public int IndexOf(string key)
		{
			for (int i = 0; i < List.Count; i++)
				if (string.Equals(List[i].Key, key, StringComparison.OrdinalIgnoreCase))
					return i;
			return -1;
		}

		public virtual void AddRange(ToolBase[] tools)
		{
			foreach (ToolBase tool in tools)
				Attach(tool);
			List.AddRange(tools);
			Changed();
		}

		// Adds an instance of the root tool with the key at the index.
		public ToolBase InsertTool(int index, string key)
		{
			ToolBase tool = CreateInstance(key);
			Attach(tool);
			List.Insert(index, tool);
			Changed();
			return tool;
		}

		// Adds an instance of the root tool with the key at the end.
		public ToolBase AddTool(string key)
		{
			return InsertTool(List.Count, key);
		}

		private ToolBase CreateInstance(string key)
		{
			UltraToolbarsManager manager = Manager;
			ToolBase root = manager == null ? null : manager.Tools[key];
			if (root == null)
				throw new ArgumentException("Tool with key '" + key + "' does not exist in the manager's Tools.", "key");
			return root.CreateInstance();
		}

		protected virtual void Attach(ToolBase tool)
		{
			tool.Collection = this;
		}

		protected void Changed()
		{
			UltraToolbarsManager manager = Manager;
			if (manager != null)
				manager.Rebuild();
		}
	}

	public class RootToolsCollection : ToolsCollection
	{
		private readonly UltraToolbarsManager m_manager;

		internal RootToolsCollection(UltraToolbarsManager manager)
			: base(manager)
		{
			m_manager = manager;
		}

		public ToolBase Add(ToolBase tool)
		{
			if (IndexOf(tool.Key) >= 0)
				throw new ArgumentException("Key already exists: " + tool.Key, "tool");
			Attach(tool);
			List.Add(tool);
			Changed();
			return tool;
		}

		public override void AddRange(ToolBase[] tools)
		{
			foreach (ToolBase tool in tools)
				if (IndexOf(tool.Key) >= 0)
					throw new ArgumentException("Key already exists: " + tool.Key, "tools");
			base.AddRange(tools);
		}

		protected override void Attach(ToolBase tool)
		{
			tool.RootOf = m_manager;
		}
	}
}

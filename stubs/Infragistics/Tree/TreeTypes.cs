// Stand-in for the Infragistics WinForms tree (Infragistics.Win.UltraWinTree): enumerations, event
// arguments, the Override settings of a tree or a node, and the node collections.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Infragistics.Win.UltraWinTree
{
	/// <summary>
	/// Types shared by the stub tree. UltraTreeAction names only four actions, while the library's
	/// enumeration has many more.
	/// </summary>
	public enum NodePosition { First, Last, Next, Previous }
	public enum NodeStyle { Default, Standard, CheckBox, CheckBoxTriState, OptionButton, Synchronized }
	public enum ScrollBounds { ScrollToLastItem, ScrollToFill }
	public enum ShowEditorButtons { Default, Always, ActiveAndHotTracked, ActiveAndHotTrackedAndExpanded, Never }
	public enum UltraTreeAction { DeleteNodes, EnterEditMode, ExitEditMode, ToggleCheckbox }

	public class NodeEventArgs : EventArgs
	{
		public NodeEventArgs(UltraTreeNode node) { TreeNode = node; }
		public UltraTreeNode TreeNode { get; private set; }
	}

	/// <summary>
	/// Empty in this stub, while the library's SelectEventArgs gives the new selection through
	/// NewSelections, so handlers here have to read the tree's SelectedNodes instead.
	/// </summary>
	public class SelectEventArgs : EventArgs
	{
	}

	public delegate void AfterNodeChangedEventHandler(object sender, NodeEventArgs e);
	public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);

	// Settings of the whole tree or of one node; a node's setting left at Default takes the tree's.
	public class Override
	{
		private Appearance m_nodeAppearance;
		private Appearance m_expandedNodeAppearance;
		private NodeStyle m_nodeStyle;
		private DefaultableBoolean m_labelEdit;

		// Raised when a setting that changes how nodes look or behave changes.
		internal event EventHandler Changed;

		public Appearance NodeAppearance { get { return m_nodeAppearance ?? (m_nodeAppearance = NewAppearance()); } }
		public Appearance ExpandedNodeAppearance { get { return m_expandedNodeAppearance ?? (m_expandedNodeAppearance = NewAppearance()); } }
		public NodeStyle NodeStyle { get { return m_nodeStyle; } set { m_nodeStyle = value; OnChanged(); } }
		public DefaultableBoolean LabelEdit { get { return m_labelEdit; } set { m_labelEdit = value; OnChanged(); } }
		public DefaultableBoolean AllowCopy { get; set; }
		public DefaultableBoolean AllowCut { get; set; }
		public DefaultableBoolean AllowDelete { get; set; }
		public DefaultableBoolean AllowPaste { get; set; }
		/// <summary>
		/// Multiline, ShowEditorButtons and UseEditor are only stored, and no code in this stub
		/// reads them. In the library, Multiline lets node text wrap and the other two govern
		/// embedded editors.
		/// </summary>
		public DefaultableBoolean Multiline { get; set; }
		public ShowEditorButtons ShowEditorButtons { get; set; }
		public DefaultableBoolean UseEditor { get; set; }

		internal bool HasNodeAppearance { get { return m_nodeAppearance != null; } }
		internal bool HasExpandedNodeAppearance { get { return m_expandedNodeAppearance != null; } }

		private Appearance NewAppearance()
		{
			Appearance appearance = new Appearance();
			appearance.Changed += delegate { OnChanged(); };
			return appearance;
		}

		private void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		internal Override Copy()
		{
			Override copy = new Override();
			copy.m_nodeStyle = m_nodeStyle;
			copy.m_labelEdit = m_labelEdit;
			copy.AllowCopy = AllowCopy;
			copy.AllowCut = AllowCut;
			copy.AllowDelete = AllowDelete;
			copy.AllowPaste = AllowPaste;
			if (m_nodeAppearance != null)
				CopyAppearance(m_nodeAppearance, copy.NodeAppearance);
			if (m_expandedNodeAppearance != null)
				CopyAppearance(m_expandedNodeAppearance, copy.ExpandedNodeAppearance);
			return copy;
		}

		private static void CopyAppearance(Appearance from, Appearance to)
		{
			to.Image = from.Image;
			to.ForeColor = from.ForeColor;
			to.BackColor = from.BackColor;
			to.FontData.Bold = from.FontData.Bold;
			to.FontData.Underline = from.FontData.Underline;
		}
	}

	// Images shown left of a node's text (the first one is drawn).
	public class ImagesCollection : IEnumerable<object>
	{
		private readonly List<object> m_images = new List<object>();

		internal event EventHandler Changed;

		public int Count { get { return m_images.Count; } }

		public object this[int index]
		{
			get { return m_images[index]; }
			set { m_images[index] = value; OnChanged(); }
		}

		public int Add(object image)
		{
			m_images.Add(image);
			OnChanged();
			return m_images.Count - 1;
		}

		private void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		public IEnumerator<object> GetEnumerator()
		{
			return m_images.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>
	/// Holds at most one node here, because Set empties the list before adding, so this tree never
	/// keeps several selected nodes as the library's tree can.
	/// </summary>
	public class SelectedNodesCollection : IEnumerable<UltraTreeNode>
	{
		private readonly List<UltraTreeNode> m_nodes = new List<UltraTreeNode>();

		public int Count { get { return m_nodes.Count; } }

		public UltraTreeNode this[int index] { get { return m_nodes[index]; } }

		internal void Set(UltraTreeNode node)
		{
			m_nodes.Clear();
			if (node != null)
				m_nodes.Add(node);
		}

		internal bool Contains(UltraTreeNode node)
		{
			return m_nodes.Contains(node);
		}

		internal void Remove(UltraTreeNode node)
		{
			m_nodes.Remove(node);
		}

		internal UltraTreeNode[] ToArray()
		{
			return m_nodes.ToArray();
		}

		public IEnumerator<UltraTreeNode> GetEnumerator()
		{
			return new List<UltraTreeNode>(m_nodes).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	// The child nodes of a node, or the root nodes of a tree. Keys are unique in the whole tree:
	// adding a node whose key (or a key below it) is already in the tree throws.
	public class TreeNodesCollection : IEnumerable<UltraTreeNode>
	{
		private readonly List<UltraTreeNode> m_nodes = new List<UltraTreeNode>();
		private readonly UltraTree m_tree;
		private readonly UltraTreeNode m_parent;

		internal TreeNodesCollection(UltraTree tree, UltraTreeNode parent)
		{
			m_tree = tree;
			m_parent = parent;
		}

		internal UltraTreeNode ParentNode { get { return m_parent; } }
		internal UltraTree Tree { get { return m_parent != null ? m_parent.Control : m_tree; } }
		internal System.Windows.Forms.TreeNodeCollection ViewNodes { get { return m_parent != null ? m_parent.ViewNode.Nodes : m_tree.View.Nodes; } }

		public int Count { get { return m_nodes.Count; } }

		public UltraTreeNode this[int index] { get { return m_nodes[index]; } }

		public UltraTreeNode this[string key]
		{
			get
			{
				foreach (UltraTreeNode node in m_nodes)
					if (node.Key != null && string.Equals(node.Key, key, StringComparison.OrdinalIgnoreCase))
						return node;
				return null;
			}
		}

		public bool Exists(string key)
		{
			return this[key] != null;
		}

		public int IndexOf(UltraTreeNode node)
		{
			return m_nodes.IndexOf(node);
		}

		public UltraTreeNode Add()
		{
			return Add(null, string.Empty);
		}

		public UltraTreeNode Add(string key)
		{
			return Add(key, key);
		}

		public UltraTreeNode Add(string key, string text)
		{
			UltraTreeNode node = new UltraTreeNode(key, text);
			Add(node);
			return node;
		}

		public int Add(UltraTreeNode node)
		{
			Insert(m_nodes.Count, node);
			return m_nodes.Count - 1;
		}

		public UltraTreeNode Insert(int index, string key, string text)
		{
			UltraTreeNode node = new UltraTreeNode(key, text);
			Insert(index, node);
			return node;
		}

		internal void Insert(int index, UltraTreeNode node)
		{
			if (node.ParentNodesCollection != null)
				throw new ArgumentException("Узел уже входит в дерево.", "node");
			UltraTree tree = Tree;
			if (tree != null)
				tree.RegisterKeys(node);
			index = Math.Min(Math.Max(index, 0), m_nodes.Count);
			m_nodes.Insert(index, node);
			node.Attach(this);
			ShowInView(node);
		}

		// Puts a visible node's view node at its place among the visible siblings.
		internal void ShowInView(UltraTreeNode node)
		{
			if (!node.Visible)
				return;
			int viewIndex = 0;
			foreach (UltraTreeNode sibling in m_nodes)
			{
				if (sibling == node)
					break;
				if (sibling.Visible)
					viewIndex++;
			}
			Action show = delegate
			{
				if (node.ViewNode.TreeView != null || node.ViewNode.Parent != null)
					node.ViewNode.Remove();
				ViewNodes.Insert(Math.Min(viewIndex, ViewNodes.Count), node.ViewNode);
			};
			if (Tree != null)
				Tree.ChangeView(show);
			else
				show();
			node.AfterShown();
		}

		// Takes a node out of this collection (keys are unregistered by the caller when the node leaves the tree).
		internal void Detach(UltraTreeNode node)
		{
			m_nodes.Remove(node);
			if (node.ViewNode.TreeView != null || node.ViewNode.Parent != null)
			{
				if (Tree != null)
					Tree.ChangeView(node.ViewNode.Remove);
				else
					node.ViewNode.Remove();
			}
			node.Attach(null);
		}

		public void Clear()
		{
			foreach (UltraTreeNode node in new List<UltraTreeNode>(m_nodes))
				node.Remove();
		}

		public IEnumerator<UltraTreeNode> GetEnumerator()
		{
			return new List<UltraTreeNode>(m_nodes).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}

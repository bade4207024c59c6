// Stand-in for the Infragistics WinForms tree node (Infragistics.Win.UltraWinTree.UltraTreeNode),
// shown by a TreeNode of the tree's TreeView: key, text, tag, child nodes, per-node check box with
// three states, images, font and colour, hiding, moving, cloning and label editing.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
	/// <summary>
	/// Each node here is backed by a WinForms TreeNode, and some of the library node's settings and
	/// arguments are only partly honoured.
	/// </summary>
	public class UltraTreeNode
	{
		private readonly TreeNode m_viewNode = new TreeNode();
		private readonly TreeNodesCollection m_nodes;
		private TreeNodesCollection m_parentCollection;
		private string m_key;
		private Override m_override;
		private ImagesCollection m_leftImages;
		private CheckState m_checkedState;
		private bool m_expanded;
		private bool m_visible = true;

		public UltraTreeNode()
			: this(null, string.Empty)
		{
		}

		public UltraTreeNode(string key)
			: this(key, string.Empty)
		{
		}

		public UltraTreeNode(string key, string text)
		{
			m_key = key;
			m_viewNode.Text = text ?? string.Empty;
			m_viewNode.Tag = this;
			m_nodes = new TreeNodesCollection(null, this);
		}

		internal TreeNode ViewNode { get { return m_viewNode; } }

		public string Key
		{
			get { return m_key; }
			set
			{
				UltraTree tree = Control;
				if (tree != null)
					tree.ChangeKey(this, m_key, value);
				m_key = value;
			}
		}

		public string Text
		{
			get { return m_viewNode.Text; }
			set { m_viewNode.Text = value ?? string.Empty; }
		}

		public object Tag { get; set; }
		public TreeNodesCollection Nodes { get { return m_nodes; } }
		public bool HasNodes { get { return m_nodes.Count > 0; } }
		public TreeNodesCollection ParentNodesCollection { get { return m_parentCollection; } }
		public UltraTreeNode Parent { get { return m_parentCollection == null ? null : m_parentCollection.ParentNode; } }
		public UltraTree Control { get { return m_parentCollection == null ? null : m_parentCollection.Tree; } }
		public int Index { get { return m_parentCollection == null ? -1 : m_parentCollection.IndexOf(this); } }

		public Override Override
		{
			get
			{
				if (m_override == null)
				{
					m_override = new Override();
					m_override.Changed += delegate { UpdateLook(); };
				}
				return m_override;
			}
		}

		public ImagesCollection LeftImages
		{
			get
			{
				if (m_leftImages == null)
				{
					m_leftImages = new ImagesCollection();
					m_leftImages.Changed += delegate { UpdateLook(); };
				}
				return m_leftImages;
			}
		}

		// Checked, Unchecked or Indeterminate; a change raises the tree's AfterCheck.
		public CheckState CheckedState
		{
			get { return m_checkedState; }
			set
			{
				if (m_checkedState == value)
					return;
				m_checkedState = value;
				UpdateLook();
				UltraTree tree = Control;
				if (tree != null)
					tree.OnAfterCheck(this);
			}
		}

		public bool Expanded
		{
			get { return m_expanded; }
			set
			{
				m_expanded = value;
				if (m_viewNode.TreeView != null)
				{
					if (value)
						m_viewNode.Expand();
					else
						m_viewNode.Collapse();
				}
				UpdateLook();
			}
		}

		internal void SetExpandedFromView(bool expanded)
		{
			m_expanded = expanded;
			UpdateLook();
		}

		public bool Selected
		{
			get { return Control != null && Control.SelectedNodes.Contains(this); }
			set
			{
				UltraTree tree = Control;
				if (tree != null)
					tree.SetSelected(this, value);
			}
		}

		// A hidden node stays in its collection but is taken out of the view.
		public bool Visible
		{
			get { return m_visible; }
			set
			{
				if (m_visible == value)
					return;
				m_visible = value;
				if (m_parentCollection == null)
					return;
				if (value)
					m_parentCollection.ShowInView(this);
				else if (m_viewNode.TreeView != null || m_viewNode.Parent != null)
					m_viewNode.Remove();
			}
		}

		internal bool HasCheckBox
		{
			get
			{
				NodeStyle style = m_override != null ? m_override.NodeStyle : NodeStyle.Default;
				if (style == NodeStyle.Default && Control != null)
					style = Control.Override.NodeStyle;
				// The OptionButton style gives no mark at all here, while the library draws an
				// option button for such nodes.
				return style == NodeStyle.CheckBox || style == NodeStyle.CheckBoxTriState;
			}
		}

		internal bool CanEditLabel
		{
			get
			{
				DefaultableBoolean edit = m_override != null ? m_override.LabelEdit : DefaultableBoolean.Default;
				if (edit == DefaultableBoolean.Default && Control != null)
					edit = Control.Override.LabelEdit;
				return edit == DefaultableBoolean.True;
			}
		}

		internal void Attach(TreeNodesCollection collection)
		{
			m_parentCollection = collection;
		}

		// Called when the view node has been put into the view: restores expansion and look.
		internal void AfterShown()
		{
			if (m_viewNode.TreeView == null)
				return;
			UpdateLook();
			foreach (UltraTreeNode child in m_nodes)
				if (child.Visible)
					child.AfterShown();
			if (m_expanded)
				m_viewNode.Expand();
		}

		// Applies check box, image, colour and font to the view node.
		internal void UpdateLook()
		{
			UltraTree tree = Control;
			if (tree == null)
				return;
			tree.ApplyLook(this);
		}

		// The picture shown for the node: the first left image, else the (expanded) node appearance's.
		internal object ImageSource
		{
			get
			{
				if (m_leftImages != null && m_leftImages.Count > 0 && m_leftImages[0] != null)
					return m_leftImages[0];
				if (m_override != null)
				{
					if (m_expanded && m_override.HasExpandedNodeAppearance && m_override.ExpandedNodeAppearance.Image != null)
						return m_override.ExpandedNodeAppearance.Image;
					if (m_override.HasNodeAppearance && m_override.NodeAppearance.Image != null)
						return m_override.NodeAppearance.Image;
				}
				return null;
			}
		}

		internal Appearance OwnAppearance { get { return m_override != null && m_override.HasNodeAppearance ? m_override.NodeAppearance : null; } }

		public void Remove()
		{
			if (m_parentCollection == null)
				return;
			UltraTree tree = Control;
			if (tree != null)
				tree.NodeLeaving(this);
			m_parentCollection.Detach(this);
		}

		// Moves the node before or after a sibling node (in that node's collection).
		public void Reposition(UltraTreeNode node, NodePosition position)
		{
			if (node == null || node == this || node.ParentNodesCollection == null)
				return;
			TreeNodesCollection target = node.ParentNodesCollection;
			MoveTo(target, delegate
			{
				int index = target.IndexOf(node);
				return position == NodePosition.Next ? index + 1 : position == NodePosition.Last ? target.Count : position == NodePosition.First ? 0 : index;
			});
		}

		public void Reposition(TreeNodesCollection nodes, int index)
		{
			MoveTo(nodes, delegate { return index; });
		}

		public void Reposition(TreeNodesCollection nodes)
		{
			MoveTo(nodes, delegate { return nodes.Count; });
		}

		private void MoveTo(TreeNodesCollection target, Func<int> index)
		{
			if (target == null || target == m_nodes)
				return;
			UltraTree oldTree = Control;
			UltraTree newTree = target.Tree;
			if (m_parentCollection != null)
			{
				if (oldTree != null && oldTree != newTree)
					oldTree.NodeLeaving(this);
				m_parentCollection.Detach(this);
			}
			if (oldTree == newTree && newTree != null)
				newTree.SkipKeyCheck = true;
			try
			{
				target.Insert(index(), this);
			}
			finally
			{
				if (newTree != null)
					newTree.SkipKeyCheck = false;
			}
			// The active node stays active once moved, in the view inside as well.
			if (newTree != null && newTree.ActiveNode == this)
				newTree.ActiveNode = this;
		}

		public UltraTreeNode GetSibling(NodePosition position)
		{
			if (m_parentCollection == null)
				return null;
			int index = m_parentCollection.IndexOf(this);
			switch (position)
			{
				case NodePosition.First:
					return m_parentCollection[0];
				case NodePosition.Last:
					return m_parentCollection[m_parentCollection.Count - 1];
				case NodePosition.Next:
					return index + 1 < m_parentCollection.Count ? m_parentCollection[index + 1] : null;
				default:
					return index > 0 ? m_parentCollection[index - 1] : null;
			}
		}

		// A copy with the text, tag, settings, images and check state, and copies of the child
		// nodes; the copies have no key, so the caller gives them one before adding them.
		public UltraTreeNode Clone()
		{
			return Clone(false);
		}

		internal UltraTreeNode Clone(bool keepKeys)
		{
			UltraTreeNode copy = new UltraTreeNode(keepKeys ? m_key : null, Text);
			copy.Tag = Tag;
			copy.m_checkedState = m_checkedState;
			copy.m_expanded = m_expanded;
			copy.m_visible = m_visible;
			if (m_override != null)
			{
				copy.m_override = m_override.Copy();
				copy.m_override.Changed += delegate { copy.UpdateLook(); };
			}
			if (m_leftImages != null)
				foreach (object image in m_leftImages)
					copy.LeftImages.Add(image);
			foreach (UltraTreeNode child in m_nodes)
				copy.Nodes.Add(child.Clone(keepKeys));
			return copy;
		}

		public void BeginEdit()
		{
			UltraTree tree = Control;
			if (tree != null)
				tree.BeginEdit(this);
		}

		/// <summary>
		/// includeChildren is ignored, so only the node itself is scrolled into view, while the
		/// library also tries to show its child nodes when the argument is true.
		/// </summary>
		public void BringIntoView(bool includeChildren)
		{
			if (m_viewNode.TreeView != null)
				m_viewNode.EnsureVisible();
		}

		public override string ToString()
		{
			return Text;
		}
	}
}

// Stand-in for the Infragistics WinForms tree (Infragistics.Win.UltraWinTree.UltraTree), built on a
// TreeView: nodes with keys unique in the tree, per-node check boxes with three states drawn from a
// state image list, per-node images, active and selected nodes, label editing, node clipboard and
// the events the forms handle (AfterCheck, AfterSelect, and the mouse and key events of the control).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
	/// <summary>
	/// Built on a hosted TreeView, unlike the library's control, which draws its own nodes; only
	/// the members shown here exist, and several do less than the library's.
	/// </summary>
	public class UltraTree : Control, ISupportInitialize
	{
		private static readonly List<UltraTreeNode> s_clipboard = new List<UltraTreeNode>();

		private readonly TreeView m_view;
		private readonly TreeNodesCollection m_nodes;
		private readonly SelectedNodesCollection m_selected = new SelectedNodesCollection();
		private readonly Dictionary<string, UltraTreeNode> m_keys = new Dictionary<string, UltraTreeNode>(StringComparer.OrdinalIgnoreCase);
		private readonly ImageList m_stateImages;
		private readonly ImageList m_nodeImages;
		private Override m_override;
		private UltraTreeNode m_activeNode;
		private int m_settingView;
		private bool m_forcedEdit;

		public UltraTree()
		{
			m_view = new TreeView();
			m_view.Dock = DockStyle.Fill;
			m_view.HideSelection = false;
			m_view.LabelEdit = true;
			m_view.AfterSelect += View_AfterSelect;
			m_view.AfterExpand += delegate(object sender, TreeViewEventArgs e) { NodeOf(e.Node).SetExpandedFromView(true); };
			m_view.AfterCollapse += delegate(object sender, TreeViewEventArgs e) { NodeOf(e.Node).SetExpandedFromView(false); };
			m_view.BeforeLabelEdit += delegate(object sender, NodeLabelEditEventArgs e) { e.CancelEdit = !m_forcedEdit && !NodeOf(e.Node).CanEditLabel; };
			m_view.AfterLabelEdit += delegate { m_forcedEdit = false; };
			m_view.MouseDown += View_MouseDown;
			m_view.MouseUp += delegate(object sender, MouseEventArgs e) { OnMouseUp(e); OnClick(e); };
			m_view.MouseClick += delegate(object sender, MouseEventArgs e) { OnMouseClick(e); };
			m_view.MouseDoubleClick += delegate(object sender, MouseEventArgs e) { OnMouseDoubleClick(e); };
			m_view.DoubleClick += delegate(object sender, EventArgs e) { OnDoubleClick(e); };
			m_view.KeyDown += View_KeyDown;
			m_view.KeyPress += delegate(object sender, KeyPressEventArgs e) { OnKeyPress(e); };
			m_view.KeyUp += delegate(object sender, KeyEventArgs e) { OnKeyUp(e); };

			m_stateImages = new ImageList();
			m_stateImages.ColorDepth = ColorDepth.Depth32Bit;
			m_stateImages.ImageSize = new Size(16, 16);
			m_stateImages.Images.Add(CheckGlyph(CheckState.Unchecked));
			m_stateImages.Images.Add(CheckGlyph(CheckState.Checked));
			m_stateImages.Images.Add(CheckGlyph(CheckState.Indeterminate));
			m_nodeImages = new ImageList();
			m_nodeImages.ColorDepth = ColorDepth.Depth32Bit;
			m_nodeImages.ImageSize = new Size(16, 16);
			m_nodeImages.Images.Add("blank", new Bitmap(16, 16));

			m_nodes = new TreeNodesCollection(this, null);
			Override = new Override();
			Controls.Add(m_view);
		}

		public event AfterNodeChangedEventHandler AfterCheck;
		public event AfterNodeSelectEventHandler AfterSelect;

		internal TreeView View { get { return m_view; } }
		// Set while a node moves inside this tree, so its keys are not checked against themselves.
		internal bool SkipKeyCheck { get; set; }

		public TreeNodesCollection Nodes { get { return m_nodes; } }
		public SelectedNodesCollection SelectedNodes { get { return m_selected; } }
		// Source of node images given as keys or indexes.
		public ImageList ImageList { get; set; }
		/// <summary>
		/// ImageTransparentColor, NodeConnectorColor and ScrollBounds are only stored, and nothing
		/// here reads them, whereas in the library they set image transparency, connector line
		/// colour and how far the tree scrolls.
		/// </summary>
		public Color ImageTransparentColor { get; set; }
		public Color NodeConnectorColor { get; set; }
		public ScrollBounds ScrollBounds { get; set; }

		public Override Override
		{
			get { return m_override; }
			set
			{
				m_override = value ?? new Override();
				m_override.Changed += delegate { RefreshLooks(m_nodes); };
				RefreshLooks(m_nodes);
			}
		}

		public UltraTreeNode ActiveNode
		{
			get { return m_activeNode; }
			set
			{
				m_activeNode = value;
				m_settingView++;
				try
				{
					m_view.SelectedNode = value == null || value.ViewNode.TreeView != m_view ? null : value.ViewNode;
				}
				finally
				{
					m_settingView--;
				}
			}
		}

		// The tree view inside takes the focus and shows the tree's context menu.
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			m_view.Focus();
		}

		protected override void OnContextMenuStripChanged(EventArgs e)
		{
			base.OnContextMenuStripChanged(e);
			m_view.ContextMenuStrip = ContextMenuStrip;
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public UltraTreeNode GetNodeFromPoint(Point point)
		{
			TreeNode viewNode = m_view.GetNodeAt(point);
			return viewNode == null ? null : NodeOf(viewNode);
		}

		public UltraTreeNode GetNodeFromPoint(int x, int y)
		{
			return GetNodeFromPoint(new Point(x, y));
		}

		public void ExpandAll()
		{
			ExpandAll(m_nodes);
		}

		private static void ExpandAll(TreeNodesCollection nodes)
		{
			foreach (UltraTreeNode node in nodes)
			{
				node.Expanded = true;
				ExpandAll(node.Nodes);
			}
		}

		/// <summary>
		/// ctrlKeyDown and shiftKeyDown are ignored here, while in the library they make the action
		/// behave as if those keys were held.
		/// </summary>
		public bool PerformAction(UltraTreeAction action, bool ctrlKeyDown, bool shiftKeyDown)
		{
			switch (action)
			{
				case UltraTreeAction.DeleteNodes:
					if (m_override.AllowDelete == DefaultableBoolean.False)
						return false;
					foreach (UltraTreeNode node in ActedOn())
						node.Remove();
					return true;
				case UltraTreeAction.EnterEditMode:
					if (m_activeNode == null)
						return false;
					m_activeNode.BeginEdit();
					return true;
				case UltraTreeAction.ToggleCheckbox:
					if (m_activeNode == null)
						return false;
					Toggle(m_activeNode);
					return true;
				// ExitEditMode lands here and returns false without ending a label edit, where the
				// library leaves edit mode.
				default:
					return false;
			}
		}

		// The selected nodes, or the active node when none is selected.
		private UltraTreeNode[] ActedOn()
		{
			if (m_selected.Count > 0)
				return m_selected.ToArray();
			return m_activeNode == null ? new UltraTreeNode[0] : new UltraTreeNode[] { m_activeNode };
		}

		public void CopySelectedNodes()
		{
			if (m_override.AllowCopy == DefaultableBoolean.False)
				return;
			s_clipboard.Clear();
			foreach (UltraTreeNode node in ActedOn())
				s_clipboard.Add(node.Clone(true));
		}

		public void CutSelectedNodes()
		{
			if (m_override.AllowCut == DefaultableBoolean.False)
				return;
			s_clipboard.Clear();
			foreach (UltraTreeNode node in ActedOn())
			{
				s_clipboard.Add(node.Clone(true));
				node.Remove();
			}
		}

		// Adds copies of the clipboard's nodes under the active node (or at the root); keys already
		// in the tree are left off the copies.
		public void PasteNodes()
		{
			if (m_override.AllowPaste == DefaultableBoolean.False)
				return;
			TreeNodesCollection target = m_activeNode != null ? m_activeNode.Nodes : m_nodes;
			foreach (UltraTreeNode node in s_clipboard)
			{
				UltraTreeNode copy = node.Clone(true);
				DropTakenKeys(copy);
				target.Add(copy);
			}
		}

		private void DropTakenKeys(UltraTreeNode node)
		{
			if (!string.IsNullOrEmpty(node.Key) && m_keys.ContainsKey(node.Key))
				node.Key = null;
			foreach (UltraTreeNode child in node.Nodes)
				DropTakenKeys(child);
		}

		#region Keys, selection, checks

		private static void CollectKeys(UltraTreeNode node, List<string> keys)
		{
			if (!string.IsNullOrEmpty(node.Key))
				keys.Add(node.Key);
			foreach (UltraTreeNode child in node.Nodes)
				CollectKeys(child, keys);
		}

		// Checks and records the keys of a node (and its children) joining the tree.
		internal void RegisterKeys(UltraTreeNode node)
		{
			if (SkipKeyCheck)
				return;
			List<string> keys = new List<string>();
			CollectKeys(node, keys);
			HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (string key in keys)
				if (m_keys.ContainsKey(key) || !seen.Add(key))
					throw new ArgumentException("Ключ узла уже есть в дереве: " + key, "key");
			RegisterSubtree(node);
		}

		private void RegisterSubtree(UltraTreeNode node)
		{
			if (!string.IsNullOrEmpty(node.Key))
				m_keys[node.Key] = node;
			foreach (UltraTreeNode child in node.Nodes)
				RegisterSubtree(child);
		}

		internal void ChangeKey(UltraTreeNode node, string oldKey, string newKey)
		{
			if (string.Equals(oldKey, newKey, StringComparison.OrdinalIgnoreCase))
				return;
			if (!string.IsNullOrEmpty(newKey) && m_keys.ContainsKey(newKey))
				throw new ArgumentException("Ключ узла уже есть в дереве: " + newKey, "value");
			if (!string.IsNullOrEmpty(oldKey))
				m_keys.Remove(oldKey);
			if (!string.IsNullOrEmpty(newKey))
				m_keys[newKey] = node;
		}

		// A node (with its children) leaves the tree: its keys, selection and activation go.
		internal void NodeLeaving(UltraTreeNode node)
		{
			if (!string.IsNullOrEmpty(node.Key))
				m_keys.Remove(node.Key);
			m_selected.Remove(node);
			if (m_activeNode == node)
				ActiveNode = null;
			foreach (UltraTreeNode child in node.Nodes)
				NodeLeaving(child);
		}

		internal void SetSelected(UltraTreeNode node, bool selected)
		{
			if (selected)
			{
				m_selected.Set(node);
				m_settingView++;
				try
				{
					if (node.ViewNode.TreeView == m_view)
						m_view.SelectedNode = node.ViewNode;
				}
				finally
				{
					m_settingView--;
				}
			}
			else
				m_selected.Remove(node);
			if (AfterSelect != null)
				AfterSelect(this, new SelectEventArgs());
		}

		internal void OnAfterCheck(UltraTreeNode node)
		{
			if (AfterCheck != null)
				AfterCheck(this, new NodeEventArgs(node));
		}

		private static void Toggle(UltraTreeNode node)
		{
			node.CheckedState = node.CheckedState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
		}

		// Runs a change of the view made by the code, without treating it as the user's selection.
		internal void ChangeView(Action change)
		{
			m_settingView++;
			try
			{
				change();
			}
			finally
			{
				m_settingView--;
			}
		}

		internal void BeginEdit(UltraTreeNode node)
		{
			if (node.ViewNode.TreeView != m_view)
				return;
			m_forcedEdit = true;
			node.ViewNode.BeginEdit();
		}

		#endregion

		#region Look

		private static UltraTreeNode NodeOf(TreeNode viewNode)
		{
			return (UltraTreeNode)viewNode.Tag;
		}

		private void RefreshLooks(TreeNodesCollection nodes)
		{
			if (nodes == null)
				return;
			foreach (UltraTreeNode node in nodes)
			{
				ApplyLook(node);
				RefreshLooks(node.Nodes);
			}
		}

		internal void ApplyLook(UltraTreeNode node)
		{
			TreeNode viewNode = node.ViewNode;
			if (node.HasCheckBox)
			{
				if (m_view.StateImageList == null)
					m_view.StateImageList = m_stateImages;
				viewNode.StateImageIndex = node.CheckedState == CheckState.Checked ? 1 : node.CheckedState == CheckState.Indeterminate ? 2 : 0;
			}
			else if (viewNode.StateImageIndex != -1)
				viewNode.StateImageIndex = -1;

			Image image = ResolveImage(node.ImageSource);
			if (image == null && m_override != null && m_override.HasNodeAppearance)
				image = ResolveImage(m_override.NodeAppearance.Image);
			string imageKey = "blank";
			if (image != null)
			{
				imageKey = "i" + RuntimeHelpers.GetHashCode(image);
				if (!m_nodeImages.Images.ContainsKey(imageKey))
					m_nodeImages.Images.Add(imageKey, image);
				if (m_view.ImageList == null)
					m_view.ImageList = m_nodeImages;
			}
			if (viewNode.ImageKey != imageKey)
			{
				viewNode.ImageKey = imageKey;
				viewNode.SelectedImageKey = imageKey;
			}

			// Only the node appearance's fore colour and font reach the view node here, and
			// BackColor is never applied. ExpandedNodeAppearance adds only its image, and only a
			// node's own one, while the library applies every appearance setting, including an
			// expanded node's.
			Appearance appearance = node.OwnAppearance;
			Color foreColor = appearance != null ? appearance.ForeColor : Color.Empty;
			if (foreColor.IsEmpty && m_override != null && m_override.HasNodeAppearance)
				foreColor = m_override.NodeAppearance.ForeColor;
			if (viewNode.ForeColor != foreColor)
				viewNode.ForeColor = foreColor;
			Font font = appearance != null ? appearance.GetFont(m_view.Font) : m_view.Font;
			if (font != m_view.Font && (viewNode.NodeFont == null || !viewNode.NodeFont.Equals(font)))
				viewNode.NodeFont = font;
		}

		private Image ResolveImage(object source)
		{
			if (source == null)
				return null;
			if (source is Image)
				return (Image)source;
			if (ImageList != null)
			{
				if (source is string && ImageList.Images.ContainsKey((string)source))
					return ImageList.Images[(string)source];
				if (source is int && (int)source >= 0 && (int)source < ImageList.Images.Count)
					return ImageList.Images[(int)source];
			}
			return null;
		}

		private static Bitmap CheckGlyph(CheckState state)
		{
			Bitmap bitmap = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.FillRectangle(Brushes.White, 2, 2, 12, 12);
				g.DrawRectangle(SystemPens.ControlDarkDark, 2, 2, 11, 11);
				if (state == CheckState.Checked)
				{
					using (Pen pen = new Pen(Color.Black, 2))
						g.DrawLines(pen, new Point[] { new Point(4, 8), new Point(7, 11), new Point(12, 4) });
				}
				else if (state == CheckState.Indeterminate)
					g.FillRectangle(Brushes.DimGray, 5, 5, 6, 6);
			}
			return bitmap;
		}

		#endregion

		#region View events

		private void View_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (m_settingView > 0 || e.Node == null)
				return;
			UltraTreeNode node = NodeOf(e.Node);
			m_activeNode = node;
			m_selected.Set(node);
			if (AfterSelect != null)
				AfterSelect(this, new SelectEventArgs());
		}

		private void View_MouseDown(object sender, MouseEventArgs e)
		{
			TreeViewHitTestInfo hit = m_view.HitTest(e.Location);
			if (hit.Node != null && e.Button == MouseButtons.Left && NodeOf(hit.Node).HasCheckBox && IsOnCheckBox(hit, e.X))
				Toggle(NodeOf(hit.Node));
			OnMouseDown(e);
		}

		private bool IsOnCheckBox(TreeViewHitTestInfo hit, int x)
		{
			if (hit.Location == TreeViewHitTestLocations.StateImage)
				return true;
			int right = hit.Node.Bounds.Left - (m_view.ImageList != null ? m_view.ImageList.ImageSize.Width + 3 : 0);
			return x < right && x >= right - m_stateImages.ImageSize.Width - 3;
		}

		private void View_KeyDown(object sender, KeyEventArgs e)
		{
			OnKeyDown(e);
			if (!e.Handled && e.KeyCode == Keys.Space && m_activeNode != null && m_activeNode.HasCheckBox)
			{
				Toggle(m_activeNode);
				e.Handled = true;
			}
		}

		#endregion
	}
}

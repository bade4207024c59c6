/*
 * Runs an edit command on a tree control. The first parameter is the UltraTree, and the first
 * element of the ARGS string array picks cut, copy, paste, delete, new or edit. A first parameter
 * that is not an UltraTree makes the call do nothing, and unknown commands fall to the default
 * branch and are ignored.
 */
using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.Classes;
using Infragistics.Win.UltraWinTree;

namespace LanvoNo.SmartBudget.Plugins
{
    [CallParameters("CUR_CONTROL, ARGS")]
    public class EditControl : IPluginInterface
    {
        #region IPluginInterface Members

        public object Execute(object[] callParameters)
        {
            UltraTree tree = callParameters[0] as UltraTree;
            if (tree == null)
                return null;
            switch ((callParameters[1] as string[])[0])
             {
                case "cut":
                    tree.CutSelectedNodes();
                    break;
                case "copy":
                    tree.CopySelectedNodes();
                    break;
                case "paste":
                    tree.PasteNodes();
                    break;
                case "delete":
                    tree.PerformAction(UltraTreeAction.DeleteNodes, false, false);
                    break;
                case "new":
                    UltraTreeNode node;
                    // New nodes are created only when the tree's paste setting is explicitly True;
                    // Default or False leaves the tree unchanged.
                    if (tree.Override.AllowPaste != Infragistics.Win.DefaultableBoolean.True)
                        break;
                    // With a selection, the node becomes a child of the first selected node;
                    // without one, it is added at the root. It gets key NewNode and empty text,
                    // then is selected and put into edit mode so the user can type its text.
                    if (tree.SelectedNodes != null && tree.SelectedNodes.Count > 0)
                    {
                        node = tree.SelectedNodes[0].Nodes.Add("NewNode", "");
                    }
                    else node = tree.Nodes.Add("NewNode", "");
                    node.Selected = true;
                    node.BeginEdit();
                    break;
                case "edit":
                    tree.PerformAction(UltraTreeAction.EnterEditMode, false, false);
                    break;
                 default:
                    break;
            }
            return null;
        }

        #endregion
    }
}

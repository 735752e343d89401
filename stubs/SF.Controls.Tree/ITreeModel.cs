// Stand-in for SF.Controls.Tree.ITreeModel (third-party tree view, not served): the data behind a
// TreeViewAdv, asked for the children of a path; its events make the tree reload.
using System;
using System.Collections;

namespace SF.Controls.Tree
{
    public interface ITreeModel
    {
        IEnumerable GetChildren(TreePath treePath);

        bool IsLeaf(TreePath treePath);

        event EventHandler<TreeModelEventArgs> NodesChanged;

        event EventHandler<TreeModelEventArgs> NodesInserted;

        event EventHandler<TreeModelEventArgs> NodesRemoved;

        event EventHandler<TreePathEventArgs> StructureChanged;
    }
}

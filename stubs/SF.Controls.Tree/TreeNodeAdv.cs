// Stand-in for SF.Controls.Tree.TreeNodeAdv (third-party tree view, not served): one node of a
// TreeViewAdv; Tag is the model object.
using System.Collections.Generic;

namespace SF.Controls.Tree
{
    public class TreeNodeAdv
    {
        internal TreeNodeAdv(TreeNodeAdv parent, object tag, TreePath path, bool isLeaf)
        {
            this.Parent = parent;
            this.Tag = tag;
            this.Path = path;
            this.IsLeaf = isLeaf;
            this.Children = new List<TreeNodeAdv>();
            this.Level = parent == null ? 0 : parent.Level + 1;
        }

        public object Tag { get; private set; }

        public TreeNodeAdv Parent { get; private set; }

        public bool IsExpanded { get; internal set; }

        public bool IsLeaf { get; private set; }

        internal int Level { get; private set; }

        internal TreePath Path { get; private set; }

        internal List<TreeNodeAdv> Children { get; private set; }
    }
}

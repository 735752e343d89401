// Stand-in for SF.Controls.Tree.TreeViewAdvEventArgs (third-party tree view, not served).
using System;

namespace SF.Controls.Tree
{
    public class TreeViewAdvEventArgs : EventArgs
    {
        public TreeViewAdvEventArgs(TreeNodeAdv node)
        {
            this.Node = node;
        }

        public TreeNodeAdv Node { get; private set; }
    }
}

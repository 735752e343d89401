// Stand-in for SF.Controls.Tree.TreePathEventArgs (third-party tree view, not served).
using System;

namespace SF.Controls.Tree
{
    public class TreePathEventArgs : EventArgs
    {
        public TreePathEventArgs(TreePath path)
        {
            this.Path = path;
        }

        public TreePath Path { get; private set; }
    }
}

// Stand-in for SF.Controls.Tree.TreeModelEventArgs (third-party tree view, not served): children of
// the node at Path that changed, were inserted or were removed.
namespace SF.Controls.Tree
{
    public class TreeModelEventArgs : TreePathEventArgs
    {
        public TreeModelEventArgs(TreePath parent, object[] children)
            : base(parent)
        {
            this.Children = children;
        }

        public object[] Children { get; private set; }
    }
}

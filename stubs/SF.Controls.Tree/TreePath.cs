// Stand-in for SF.Controls.Tree.TreePath (third-party tree view, not served): the model objects from
// a root down to one node; the empty path stands for the root level.
namespace SF.Controls.Tree
{
    public class TreePath
    {
        private readonly object[] fullPath;

        public TreePath()
        {
            this.fullPath = new object[0];
        }

        public TreePath(TreePath parent, object node)
        {
            this.fullPath = new object[parent.fullPath.Length + 1];
            parent.fullPath.CopyTo(this.fullPath, 0);
            this.fullPath[parent.fullPath.Length] = node;
        }

        public object LastNode
        {
            get { return this.fullPath.Length == 0 ? null : this.fullPath[this.fullPath.Length - 1]; }
        }

        public bool IsEmpty()
        {
            return this.fullPath.Length == 0;
        }
    }
}

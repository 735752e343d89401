// Stand-in for SF.Controls.Tree.TreeColumn (third-party tree view, not served): a column of a
// TreeViewAdv, shown as a list-view column header.
using System.Windows.Forms;

namespace SF.Controls.Tree
{
    public class TreeColumn : ColumnHeader
    {
        public string Header
        {
            get { return this.Text; }
            set { this.Text = value; }
        }
    }
}

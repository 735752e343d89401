// Stand-in for SF.Controls.Tree.NodeControls.NodeTextBox (third-party tree view, not served): shows
// the property DataPropertyName of each node's model object in column Column.
using System.Reflection;
using System.Windows.Forms;

namespace SF.Controls.Tree.NodeControls
{
    public class NodeTextBox
    {
        public string DataPropertyName { get; set; }

        public int Column { get; set; }

        public HorizontalAlignment TextAlign { get; set; }

        public string GetLabel(TreeNodeAdv node)
        {
            if (node.Tag == null || string.IsNullOrEmpty(this.DataPropertyName))
            {
                return string.Empty;
            }
            PropertyInfo property = node.Tag.GetType().GetProperty(this.DataPropertyName);
            object value = property == null ? null : property.GetValue(node.Tag, null);
            return value == null ? string.Empty : value.ToString();
        }
    }
}

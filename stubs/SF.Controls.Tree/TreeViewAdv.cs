// Stand-in for SF.Controls.Tree.TreeViewAdv (third-party tree view with columns, not served): a
// details list view that shows the nodes of an ITreeModel indented under their parents, one column
// per TreeColumn filled by the NodeTextBox of that column. A node opens or closes on double-click,
// on a click on its [+]/[-] mark, or with the Right/Left keys.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using SF.Controls.Tree.NodeControls;

namespace SF.Controls.Tree
{
    /// <summary>
    /// Shows an ITreeModel as rows of a details list view: LoadNodes reads the whole model into
    /// TreeNodeAdv objects and keeps each node open whose model object was open before, and
    /// ShowRows rebuilds the rows from the nodes whose parents are all open, indenting each label
    /// by four spaces per level ahead of a [+], [-] or blank mark. A NodesChanged event only
    /// rebuilds the rows, while an insert, a removal or a structure change reloads the whole model.
    /// Expanding is raised before a closed node opens, whether through a toggle or EnsureVisible.
    /// While ShowRows refills the items, isShowingRows keeps SelectionChanged from firing, and the
    /// selection is restored by node.
    /// </summary>
    public class TreeViewAdv : ListView
    {
        private const int IndentWidth = 4;

        private readonly List<TreeNodeAdv> rootNodes = new List<TreeNodeAdv>();
        private ITreeModel model;
        private bool isShowingRows;

        public TreeViewAdv()
        {
            this.View = View.Details;
            this.HideSelection = false;
            this.MultiSelect = true;
            this.NodeControls = new Collection<NodeTextBox>();
        }

        public event EventHandler SelectionChanged;

        public event EventHandler<TreeViewAdvEventArgs> Expanding;

        public Collection<NodeTextBox> NodeControls { get; private set; }

        public Color LineColor { get; set; }

        public Color DragDropMarkColor { get; set; }

        public bool ShowNodeToolTips
        {
            get { return this.ShowItemToolTips; }
            set { this.ShowItemToolTips = value; }
        }

        public bool UseColumns
        {
            get { return this.HeaderStyle != ColumnHeaderStyle.None; }
            set { this.HeaderStyle = value ? ColumnHeaderStyle.Nonclickable : ColumnHeaderStyle.None; }
        }

        public ITreeModel Model
        {
            get { return this.model; }
            set
            {
                if (this.model != null)
                {
                    this.model.NodesChanged -= this.Model_NodesChanged;
                    this.model.NodesInserted -= this.Model_StructureChanged;
                    this.model.NodesRemoved -= this.Model_StructureChanged;
                    this.model.StructureChanged -= this.Model_StructureChanged;
                }
                this.model = value;
                if (this.model != null)
                {
                    this.model.NodesChanged += this.Model_NodesChanged;
                    this.model.NodesInserted += this.Model_StructureChanged;
                    this.model.NodesRemoved += this.Model_StructureChanged;
                    this.model.StructureChanged += this.Model_StructureChanged;
                }
                this.LoadNodes();
            }
        }

        public IEnumerable<TreeNodeAdv> AllNodes
        {
            get
            {
                List<TreeNodeAdv> nodes = new List<TreeNodeAdv>();
                CollectNodes(this.rootNodes, nodes, false);
                return nodes;
            }
        }

        public TreeNodeAdv SelectedNode
        {
            get { return this.SelectedItems.Count == 0 ? null : (TreeNodeAdv)this.SelectedItems[0].Tag; }
            set
            {
                foreach (ListViewItem item in this.Items)
                {
                    item.Selected = false;
                }
                if (value != null)
                {
                    this.EnsureVisible(value, true);
                    this.FindItem(value).Selected = true;
                }
            }
        }

        public ReadOnlyCollection<TreeNodeAdv> SelectedNodes
        {
            get
            {
                List<TreeNodeAdv> nodes = new List<TreeNodeAdv>();
                foreach (ListViewItem item in this.SelectedItems)
                {
                    nodes.Add((TreeNodeAdv)item.Tag);
                }
                return nodes.AsReadOnly();
            }
        }

        /// <summary>
        /// Opens every parent of the node; with scrollTo the list also scrolls to it.
        /// </summary>
        public void EnsureVisible(TreeNodeAdv node, bool scrollTo)
        {
            bool opened = false;
            for (TreeNodeAdv parent = node.Parent; parent != null; parent = parent.Parent)
            {
                if (!parent.IsExpanded)
                {
                    this.OnExpanding(parent);
                    parent.IsExpanded = true;
                    opened = true;
                }
            }
            if (opened)
            {
                this.ShowRows();
            }
            if (scrollTo)
            {
                this.EnsureVisible(this.FindItem(node).Index);
            }
        }

        public void ArrangeControls()
        {
            this.ShowRows();
        }

        public override void Refresh()
        {
            this.ShowRows();
            base.Refresh();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            EventHandler handler = this.SelectionChanged;
            if (!this.isShowingRows && handler != null)
            {
                handler(this, e);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            ListViewItem item = this.GetItemAt(e.X, e.Y);
            if (item != null)
            {
                this.Toggle((TreeNodeAdv)item.Tag);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            ListViewItem item = this.GetItemAt(e.X, e.Y);
            if (item == null)
            {
                return;
            }
            TreeNodeAdv node = (TreeNodeAdv)item.Tag;
            int markEnd = item.Bounds.Left + TextRenderer.MeasureText(new string(' ', (node.Level + 1) * IndentWidth) + "[+]", this.Font).Width;
            if (e.X < markEnd)
            {
                this.Toggle(node);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            TreeNodeAdv node = this.SelectedNode;
            if (node != null && ((e.KeyCode == Keys.Right && !node.IsExpanded) || (e.KeyCode == Keys.Left && node.IsExpanded)))
            {
                this.Toggle(node);
                e.Handled = true;
            }
        }

        private static void CollectNodes(List<TreeNodeAdv> source, List<TreeNodeAdv> target, bool visibleOnly)
        {
            foreach (TreeNodeAdv node in source)
            {
                target.Add(node);
                if (!visibleOnly || node.IsExpanded)
                {
                    CollectNodes(node.Children, target, visibleOnly);
                }
            }
        }

        private void OnExpanding(TreeNodeAdv node)
        {
            EventHandler<TreeViewAdvEventArgs> handler = this.Expanding;
            if (handler != null)
            {
                handler(this, new TreeViewAdvEventArgs(node));
            }
        }

        private void Toggle(TreeNodeAdv node)
        {
            if (node.IsLeaf)
            {
                return;
            }
            if (!node.IsExpanded)
            {
                this.OnExpanding(node);
            }
            node.IsExpanded = !node.IsExpanded;
            this.ShowRows();
        }

        private void LoadNodes()
        {
            HashSet<object> expanded = new HashSet<object>();
            foreach (TreeNodeAdv node in this.AllNodes)
            {
                if (node.IsExpanded)
                {
                    expanded.Add(node.Tag);
                }
            }

            this.rootNodes.Clear();
            if (this.model != null)
            {
                this.LoadChildren(null, new TreePath(), this.rootNodes, expanded);
            }
            this.ShowRows();
        }

        private void LoadChildren(TreeNodeAdv parent, TreePath parentPath, List<TreeNodeAdv> target, HashSet<object> expanded)
        {
            foreach (object child in this.model.GetChildren(parentPath))
            {
                TreePath path = new TreePath(parentPath, child);
                TreeNodeAdv node = new TreeNodeAdv(parent, child, path, this.model.IsLeaf(path));
                node.IsExpanded = expanded.Contains(child);
                target.Add(node);
                if (!node.IsLeaf)
                {
                    this.LoadChildren(node, path, node.Children, expanded);
                }
            }
        }

        private ListViewItem FindItem(TreeNodeAdv node)
        {
            foreach (ListViewItem item in this.Items)
            {
                if (item.Tag == node)
                {
                    return item;
                }
            }
            throw new ArgumentException("The node is not shown in this tree.", "node");
        }

        private string GetLabel(TreeNodeAdv node, int column)
        {
            foreach (NodeTextBox nodeControl in this.NodeControls)
            {
                if (nodeControl.Column == column)
                {
                    return nodeControl.GetLabel(node);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Rebuilds the rows from the visible nodes, reading each label again and keeping the
        /// selection.
        /// </summary>
        private void ShowRows()
        {
            HashSet<TreeNodeAdv> selected = new HashSet<TreeNodeAdv>(this.SelectedNodes);
            List<TreeNodeAdv> visible = new List<TreeNodeAdv>();
            CollectNodes(this.rootNodes, visible, true);
            int columns = Math.Max(1, this.Columns.Count);

            this.isShowingRows = true;
            this.BeginUpdate();
            try
            {
                this.Items.Clear();
                foreach (TreeNodeAdv node in visible)
                {
                    string mark = node.IsLeaf ? "   " : node.IsExpanded ? "[-]" : "[+]";
                    ListViewItem item = new ListViewItem(new string(' ', node.Level * IndentWidth) + mark + " " + this.GetLabel(node, 0));
                    for (int column = 1; column < columns; column++)
                    {
                        item.SubItems.Add(this.GetLabel(node, column));
                    }
                    item.Tag = node;
                    this.Items.Add(item);
                    item.Selected = selected.Contains(node);
                }
            }
            finally
            {
                this.EndUpdate();
                this.isShowingRows = false;
            }
        }

        private void Model_NodesChanged(object sender, TreeModelEventArgs e)
        {
            this.ShowRows();
        }

        private void Model_StructureChanged(object sender, EventArgs e)
        {
            this.LoadNodes();
        }
    }
}

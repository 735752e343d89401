/*
 * Supplies a tree control with IISItem nodes: an empty path yields the root list, any other path
 * yields the FirstChildren of its last node, and a node counts as a leaf when that collection is
 * null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SF.Controls.Tree;

namespace AlviRel.Agent.Galvovo.Model.IIS
{
    public class IISItemModel : ITreeModel
    {
        public IISItemModel()
        {
            RootNodes = new List<IISItem>();
        }

        #region Implementation of ITreeModel

        public event EventHandler<TreeModelEventArgs> NodesChanged;
        public event EventHandler<TreeModelEventArgs> NodesInserted;
        public event EventHandler<TreeModelEventArgs> NodesRemoved;
        public event EventHandler<TreePathEventArgs> StructureChanged;

        public List<IISItem> RootNodes { get; private set; }

        /// <summary>
        /// Runs lazily as an iterator, so the path is only examined once the caller starts
        /// enumerating.
        /// </summary>
        public IEnumerable GetChildren(TreePath treePath)
        {
            // Root elements are requested
            if (treePath.IsEmpty())
                foreach (IISItem child in RootNodes)
                    yield return child;
            else
            {
                // Return the children of this item
                IISItem item = treePath.LastNode as IISItem;
                // A last node that is not an IISItem yields no children instead of failing.
                if (item != null)
                    foreach (IISItem child in item.FirstChildren)
                        yield return child;
            }
        }

        public bool IsLeaf(TreePath treePath)
        {
            // An empty but non-null FirstChildren still counts as not a leaf.
            return (treePath.LastNode as IISItem).FirstChildren == null;
        }

        #endregion

        #region Public API

        public void SortRootNodes()
        {
            // Sorts in place with the default comparer for IISItem.
            RootNodes.Sort();
        }

        #endregion
    }
}

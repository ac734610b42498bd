/*
 * Presents the navigation tree's root nodes as a list of items and holds no storage of its own.
 * Adding or inserting puts the node in the tree, appends its image to the tree's image list and
 * hands the item to the control, which hosts its content control. Removing takes the node out and
 * detaches the control.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace NETCommon.UI.Controls
{
    public class NavigationItemCollection : IList<NavigationItem>
    {
        NavigationControl navigationControl;

        internal NavigationItemCollection(NavigationControl navigationControl)
        {
            this.navigationControl = navigationControl;
        }

        #region IList<NavigationItem> Members

        public int IndexOf(NavigationItem item)
        {
            return navigationControl.TreeView.Nodes.IndexOf(item);
        }

        /// <summary>
        /// The image index is the last slot after appending, so the third image added gets index 2;
        /// the same image added twice is stored twice.
        /// </summary>
        public void Insert(int index, NavigationItem item)
        {
            navigationControl.TreeView.Nodes.Insert(index, item);
            if (item.Image != null)
            {
                navigationControl.TreeView.ImageList.Images.Add(item.Image);
                item.ImageIndex = navigationControl.TreeView.ImageList.Images.Count -1;
                item.SelectedImageIndex = item.ImageIndex;
            }
            // This runs after the node is in the tree, because the control selects the item when
            // the tree holds exactly one node.
            navigationControl.AddItemToContainer(item);
        }

        /// <summary>
        /// A node that is not a navigation item is left in place.
        /// </summary>
        public void RemoveAt(int index)
        {
            NavigationItem item = navigationControl.TreeView.Nodes[index] as NavigationItem;
            if (item != null)
            {
                navigationControl.TreeView.Nodes.RemoveAt(index);
                navigationControl.RemoveItemFromContainer(item);
            }
        }

        public NavigationItem this[int index]
        {
            get
            {
                return (NavigationItem)navigationControl.TreeView.Nodes[index];
            }
            set
            {
            }
        }

        #endregion

        #region ICollection<NavigationItem> Members

        public void Add(NavigationItem item)
        {
            navigationControl.TreeView.Nodes.Add(item);
            if (item.Image != null)
            {
                navigationControl.TreeView.ImageList.Images.Add(item.Image);
                item.ImageIndex = navigationControl.TreeView.ImageList.Images.Count - 1;
                item.SelectedImageIndex = item.ImageIndex;
            }
            navigationControl.AddItemToContainer(item);
        }

        /// <summary>
        /// Controls are detached while the nodes still exist to iterate over; clearing the nodes
        /// first would leave nothing to walk.
        /// </summary>
        public void Clear()
        {
            foreach (NavigationItem item in navigationControl.TreeView.Nodes)
                navigationControl.RemoveItemFromContainer(item);
            navigationControl.TreeView.Nodes.Clear();
        }

        public bool Contains(NavigationItem item)
        {
            return navigationControl.TreeView.Nodes.Contains(item);
        }

        public void CopyTo(NavigationItem[] array, int arrayIndex)
        {
            navigationControl.TreeView.Nodes.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return navigationControl.TreeView.Nodes.Count; }
        }

        public bool IsReadOnly
        {
            get { return navigationControl.TreeView.Nodes.IsReadOnly; }
        }

        /// <summary>
        /// Returns whether the item was present beforehand; the control is detached in either case.
        /// The image list is not touched, so the remaining items keep valid image indices.
        /// </summary>
        public bool Remove(NavigationItem item)
        {
            bool contained = navigationControl.TreeView.Nodes.Contains(item);
            navigationControl.TreeView.Nodes.Remove(item);
            navigationControl.RemoveItemFromContainer(item);
            return contained;
        }

        #endregion

        #region IEnumerable<NavigationItem> Members

        /// <summary>
        /// Throws InvalidCastException on reaching a root node that is not a navigation item.
        /// </summary>
        public IEnumerator<NavigationItem> GetEnumerator()
        {
            foreach (TreeNode node in navigationControl.TreeView.Nodes)
                yield return (NavigationItem)node;
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Yields the tree's own nodes without the cast that the generic enumerator performs.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return navigationControl.TreeView.Nodes.GetEnumerator();
        }

        #endregion
    }
}

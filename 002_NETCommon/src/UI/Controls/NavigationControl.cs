/*
 * A user control with a navigation tree on the left and a content panel on the right. Each item
 * added through Items is a tree node whose control is placed, hidden, in the right panel.
 * Selecting a node shows that control, hides the others, copies the item's image and title into
 * the right header and raises NavigationEvent. The item collection calls AddItemToContainer and
 * RemoveItemFromContainer to keep the panel's children in step with the tree.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace NETCommon.UI.Controls
{
    public partial class NavigationControl : UserControl
    {
        GradientControl painter;
        
        public NavigationControl()
        {
            InitializeComponent();

            painter = new GradientControl();
            painter.BorderWidth = 2;
            painter.Visible = false;
            painter.Left = painter.Top = 0;
            painter.Width = Width;
            painter.Height = Height;
            painter.StartColor = SystemColors.Control;
            painter.EndColor = SystemColors.Control;

            panelLeft.BackgroundControl.StartColor = SystemColors.Window;
            panelLeft.BackgroundControl.EndColor = SystemColors.Window;
            // The collection keeps no list of its own; it reads and writes this control's tree.
            items = new NavigationItemCollection(this);
            // The collection appends item images here, stored as 32-bit images of 24 by 24 pixels.
            tree.ImageList = new ImageList();
            tree.ImageList.ColorDepth = ColorDepth.Depth32Bit;
            tree.ImageList.ImageSize = new Size(24, 24);
            
            // Hides every child of the right panel except the selected item's control and controls
            // whose exact type is GradientControl; a subclass of GradientControl would still be
            // hidden.
            tree.AfterSelect += delegate(object sender, TreeViewEventArgs e)
            {
                NavigationItem item = e.Node as NavigationItem;
                foreach (Control control in panelRight.Controls)
                {
                    if (control.GetType() == typeof(GradientControl))
                        continue;
                    if (control == item.Control)
                        continue;
                    control.Visible = false;
                }
                if (item.Control != null && !item.Control.Visible)
                    item.Control.Visible = true;
                panelRight.HeaderControl.Image = item.Image;
                panelRight.HeaderControl.Text = item.Title;
                OnNavigationEvent(new NavigationEventArgs(item));
            };
            tree.Cursor = Cursors.Hand;
            
            splitContainer1.Paint += delegate(object _sender, PaintEventArgs _e)
            {
            };
            
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
        }

        #region Properties

        /// <summary>
        /// Internal so the item collection can reach the nodes, and hidden from the property grid.
        /// </summary>
        [Browsable(false)]
        internal TreeView TreeView
        {
            get { return tree; }
        }

        [Browsable(false)]
        public NavigationItemCollection Items
        {
            get { return items; }
        }

        /// <summary>
        /// Hidden from the designer and not serialized, so it must be set in code.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string LeftHeaderText
        {
            get { return panelLeft.HeaderControl.Text; }
            set { panelLeft.HeaderControl.Text = value; }
        }

        #endregion

        #region Events

        protected virtual void OnNavigationEvent(NavigationEventArgs e)
        {
            EventHandler<NavigationEventArgs> handler = NavigationEvent;
            if (handler != null)
                handler(this, e);
        }

        public event EventHandler<NavigationEventArgs> NavigationEvent;

        #endregion

        #region Internal Code

        /// <summary>
        /// Fits the control under the right header with a 1 pixel margin: a 274 by 246 panel with a
        /// header 25 high gives a control 272 wide and 219 high, anchored so it resizes with the
        /// panel. The first item added is selected, which shows its control; an item without a
        /// control returns early, so it is neither hosted nor selected.
        /// </summary>
        internal void AddItemToContainer(NavigationItem item)
        {
            if (item.Control == null)
                return;
            item.Control.Left = 1;
            item.Control.Top = panelRight.HeaderControl.Bottom + 1;
            item.Control.Width = panelRight.Width - 2;
            item.Control.Height = panelRight.Height - panelRight.HeaderControl.Height - 2;
            item.Control.BackColor = Color.Transparent;
            item.Control.Anchor = AnchorStyles.Top | AnchorStyles.Bottom |
                AnchorStyles.Left | AnchorStyles.Right;
            item.Control.Visible = false;
            panelRight.Controls.Add(item.Control);
            if (tree.Nodes.Count == 1)
                tree.SelectedNode = item;
        }

        /// <summary>
        /// Only detaches the control; it is not disposed here.
        /// </summary>
        internal void RemoveItemFromContainer(NavigationItem item)
        {
            if (item.Control == null)
                return;
            if (panelRight.Controls.Contains(item.Control))
                panelRight.Controls.Remove(item.Control);
        }


        #endregion

        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
        }

        private void splitContainer1_Enter(object sender, EventArgs e)
        {
        }

        
    }
}

/*
 * A tree node that carries a title, an image and the content control shown when the node is
 * selected; the title is also the node's initial text, and all three are fixed at construction.
 */
using System.Windows.Forms;
using System.Drawing;

namespace NETCommon.UI.Controls
{
    public class NavigationItem : TreeNode
    {
        string title;
        Image image;
        Control control;

        public NavigationItem(string title, Image image, Control control)
            : base(title)
        {
            this.title = title;
            this.image = image;
            this.control = control;
        }

        public NavigationItem()
            : this("", null, null)
        { }

        public string Title
        {
            get { return title; }
        }

        public Image Image
        {
            get { return image; }
        }

        public Control Control
        {
            get { return control; }
        }
    }
}

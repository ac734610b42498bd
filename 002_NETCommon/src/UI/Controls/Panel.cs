/*
 * Container used by NavigationControl: a gradient header docked at the top that shows HeaderText
 * and an image, and a background painted with the colors of BackgroundControl.
 */
using System.Windows.Forms;

namespace NETCommon.UI.Controls
{
    public class Panel : System.Windows.Forms.Panel
    {
        private GradientControl header = new GradientControl();
        private GradientControl background = new GradientControl();

        public Panel()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            header.Dock = DockStyle.Top;
            header.Height = 27;
            Controls.Add(header);
        }

        public string HeaderText
        {
            get { return header.Text; }
            set { header.Text = value; }
        }

        public GradientControl HeaderControl
        {
            get { return header; }
        }

        public GradientControl BackgroundControl
        {
            get { return background; }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (Width <= 0 || Height <= 0)
                return;
            background.Size = Size;
            background.DrawControlBackground(e);
        }
    }
}

using System.Windows.Forms.VisualStyles;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace NETCommon.UI.Controls.TouchScreen
{
    /// <summary>
    /// Contains utility methods.
    /// </summary>
    public static class Utils
    {
        private static int defaultRadius = 16;

        /// <summary>
        /// Gets or sets the default region radius.
        /// </summary>
        public static int DefaultRadius
        {
            get { return Utils.defaultRadius; }
            set { Utils.defaultRadius = value; }
        }


        /// <summary>
        /// Creates a rounded rectangle with the given radius.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static Region CreateRoundRect(Rectangle r, int radius)
        {
            return new Region(CreateRoundPath(r, radius));
        }

        /// <summary>
        /// Creates a round rect with the default radius.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static Region CreateRoundRect(Rectangle r)
        {
            return new Region(CreateRoundPath(r, Utils.defaultRadius));
        }

        /// <summary>
        /// Creates a round rect graphics path.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static GraphicsPath CreateRoundPath(Rectangle r)
        {
            return CreateRoundPath(r, defaultRadius);
        }

        /// <summary>
        /// Creates a round rect with the given radius.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static GraphicsPath CreateRoundPath(Rectangle r, int radius)
        {
            GraphicsPath path = new GraphicsPath();

            path.AddArc(r.Left, r.Top, radius, radius, 180, 90);
            path.AddLine(r.Left + radius / 2, r.Top, r.Right - radius / 2, r.Top);

            path.AddArc(r.Right - radius, r.Top, radius, radius, 270, 90);
            path.AddLine(r.Right, r.Top + radius / 2, r.Right, r.Bottom - radius / 2);

            path.AddArc(r.Right - radius, r.Bottom - radius, radius, radius, 0, 90);
            path.AddLine(r.Left + radius / 2, r.Bottom, r.Right - radius / 2, r.Bottom);

            path.AddArc(r.Left, r.Bottom - radius, radius, radius, 90, 90);
            path.AddLine(r.Left, r.Top + radius / 2, r.Left, r.Bottom - radius / 2);
            path.CloseFigure();

            return path;
        }

    }
}

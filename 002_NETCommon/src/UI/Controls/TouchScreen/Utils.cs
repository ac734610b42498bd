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
        private static int defRad = 16;

        /// <summary>
        /// Gets or sets the default region rad.
        /// </summary>
        public static int DefaultRadius
        {
            get { return Utils.defRad; }
            set { Utils.defRad = value; }
        }


        /// <summary>
        /// Creates a rounded rectangle with the given rad.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static Region CreateRoundRect(Rectangle r, int ra)
        {
            return new Region(CreateRoundPath(r, ra));
        }

        /// <summary>
        /// Creates a round rect with the default rad.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static Region CreateRoundRect(Rectangle r)
        {
            return new Region(CreateRoundPath(r, Utils.defRad));
        }

        /// <summary>
        /// Creates a round rect graphics path.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static GraphicsPath CreateRoundPath(Rectangle r)
        {
            return CreateRoundPath(r, defRad);
        }

        /// <summary>
        /// Creates a round rect with the given rad.
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static GraphicsPath CreateRoundPath(Rectangle r, int ra)
        {
            GraphicsPath path = new GraphicsPath();

            int er = ra;
            path.AddArc(r.Left, r.Top, er, er, 180, 90);
            path.AddLine(r.Left + er / 2, r.Top, r.Right - er / 2, r.Top);

            path.AddArc(r.Right - er, r.Top, er, er, 270, 90);
            path.AddLine(r.Right, r.Top + er / 2, r.Right, r.Bottom - er / 2);

            path.AddArc(r.Right - er, r.Bottom - er, er, er, 0, 90);
            path.AddLine(r.Left + er / 2, r.Bottom, r.Right - er / 2, r.Bottom);

            path.AddArc(r.Left, r.Bottom - er, er, er, 90, 90);
            path.AddLine(r.Left, r.Top + er / 2, r.Left, r.Bottom - er / 2);
            path.CloseFigure();

            return path;
        }

    }
}

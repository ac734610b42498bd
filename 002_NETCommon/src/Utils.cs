using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SD = System.Drawing;
using System.Windows.Forms;

namespace NETCommon
{
    public static class Utils
    {
        public static string GetExceptionMessage(Exception ex)
        {
            Exception exception = ex;
            if (exception == null) return "";
            string msg = "";
            do
            {
                msg += exception.Message + "\r\n";
                exception = exception.InnerException;
            } while (exception != null);
            return msg;
        }
        /// <summary>
        /// x1,y1,x2,y2
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static SD.Rectangle RectangleFromString(string s)
        {
            if (string.IsNullOrEmpty(s)) return SD.Rectangle.Empty;
            string[] arr = s.Split(new char[] { ',' }, 4);
            if (arr.Length != 4) return SD.Rectangle.Empty;
            try
            {
                int x1 = int.Parse(arr[0]);
                int y1 = int.Parse(arr[1]);
                int x2 = int.Parse(arr[2]);
                int y2 = int.Parse(arr[3]);
                return new SD.Rectangle(x1, y1, x2 - x1, y2 - y1);
            }
            catch { return SD.Rectangle.Empty; }
        }
        public static string RectangleToString(SD.Rectangle r)
        {
            if (r.IsEmpty) return "";
            return string.Format("{0},{1},{2},{3}", r.Left, r.Top, r.Right, r.Bottom);
        }
        /// <summary>
        /// w1,w2,w3....
        /// </summary>
        /// <param name="cw"></param>
        /// <param name="grid"></param>
        public static void ColumnWidthsFromString(string cw, DataGridView grid)
        {
            if (string.IsNullOrEmpty(cw)) return;
            string[] w = cw.Split(new char[] { ',' }, grid.Columns.Count);
            for (int i = 0; i < w.Length; ++i)
            {
                try
                {
                    int width = 0;
                    if (int.TryParse(w[i], out width))
                        grid.Columns[i].Width = width;
                }
                catch { }
            }
        }
        /// <summary>
        /// w1,w2,w3...
        /// </summary>
        /// <param name="grid"></param>
        /// <returns></returns>
        public static string ColumnWidthsToString(DataGridView grid)
        {
            if (grid == null) return "";
            string ret = "";
            foreach (DataGridViewColumn c in grid.Columns)
                ret += (c.Width.ToString() + ",");
            return ret.Trim(new char[] { ',' });
        }
        /// <summary>
        /// convert between length units
        /// </summary>
        /// <param name="src"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public static double Convert(double src, Unit from, Unit to)
        {
            switch (from)
            {
                case Unit.Cm:
                    {
                        switch (to)
                        {
                            case Unit.Cm: return src;
                            case Unit.Mm: return Cm2Mm(src);
                            case Unit.Inch: return Cm2Inch(src);
                            default: throw new ArgumentException("to");
                        }
                    }
                case Unit.Mm:
                    {
                        switch (to)
                        {
                            case Unit.Cm: return Mm2Cm(src);
                            case Unit.Mm: return src;
                            case Unit.Inch: return Mm2Inch(src);
                            default: throw new ArgumentException("to");
                        }
                    }
                case Unit.Inch:
                    {
                        switch (to)
                        {
                            case Unit.Cm: return Inch2Cm(src);
                            case Unit.Mm: return Inch2Mm(src);
                            case Unit.Inch: return src;
                            default: throw new ArgumentException("to");
                        }
                    }
                default: throw new ArgumentException("from");
            }
        }
        /// <summary>
        /// inches to millimeters
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static double Inch2Mm(double src)
        {
            return src * 25.4;
        }
        /// <summary>
        /// inches to centimeters
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static double Inch2Cm(double src)
        {
            return src * 2.54;
        }
        /// <summary>
        /// millimeters to inches
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static double Mm2Inch(double src)
        {
            return src / 25.4;
        }
        /// <summary>
        /// millimeters to centimeters
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static double Mm2Cm(double src)
        {
            return src / 10;
        }
        /// <summary>
        /// centimeters to inches
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static double Cm2Inch(double src)
        {
            return src / 2.54;
        }
        /// <summary>
        /// centimeters to millimeters
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static double Cm2Mm(double src)
        {
            return src * 10;
        }
        /// <summary>
        /// Pixels to inches
        /// </summary>
        /// <param name="pixel"></param>
        /// <param name="res"></param>
        /// <returns></returns>
        public static double Pixel2Inch(int pixel, double res)
        {
            return pixel / res;
        }
        /// <summary>
        /// Pixels to millimeters
        /// </summary>
        /// <param name="pixel"></param>
        /// <param name="res"></param>
        /// <returns></returns>
        public static double Pixel2Mm(int pixel, double res)
        {
            return Pixel2Inch(pixel, res) * 25.4;
        }
        /// <summary>
        /// Pixels to centimeters
        /// </summary>
        /// <param name="pixel"></param>
        /// <param name="res"></param>
        /// <returns></returns>
        public static double Pixel2Cm(int pixel, double res)
        {
            return Pixel2Inch(pixel, res) * 2.54;
        }
        /// <summary>
        /// Pixels to any unit
        /// </summary>
        /// <param name="pixel"></param>
        /// <param name="res"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static double Pixel2Any(int pixel, double res, Unit unit)
        {
            switch (unit)
            {
                case Unit.Inch: return Pixel2Inch(pixel, res);
                case Unit.Cm: return Pixel2Cm(pixel, res);
                case Unit.Mm: return Pixel2Mm(pixel, res);
                default: throw new ArgumentException("unit");
            }
        }
        /// <summary>
        /// Any to Pixel
        /// </summary>
        /// <param name="value"></param>
        /// <param name="res"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static int ToPixel(double value, double res, Unit unit)
        {
            switch (unit)
            {
                case Unit.Inch:
                    return (int)(value * res);
                case Unit.Cm:
                    return (int)((value / 2.54) * res);
                case Unit.Mm:
                    return (int)((value / 25.4) * res);
                default: throw new ArgumentOutOfRangeException("unit");
            }
        }
        /// <summary>
        /// Any to Pixel
        /// </summary>
        /// <param name="value"></param>
        /// <param name="res"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static int ToPixel(float value, float res, Unit unit)
        {
            return ToPixel((double)value, (double)res, unit);
        }

        /// <summary>
        /// Convert a rectangle with unit to a rectanlge with pixel
        /// </summary>
        /// <param name="r"></param>
        /// <param name="resx"></param>
        /// <param name="resy"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static SD.Rectangle ToPixel(SD.RectangleF r, double resx, double resy, Unit unit)
        {
            return new SD.Rectangle(ToPixel((double)r.Left, resx, unit), ToPixel((double)r.Top, resy, unit), ToPixel((double)r.Width, resx, unit), ToPixel((double)r.Height, resy, unit));
        }
        /// <summary>
        /// Covert a point with unit to a point with pixel
        /// </summary>
        /// <param name="p"></param>
        /// <param name="resx"></param>
        /// <param name="resy"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static SD.Point ToPixel(SD.PointF p, double resx, double resy, Unit unit)
        {
            return new SD.Point(ToPixel((double)p.X, resx, unit), ToPixel((double)p.Y, resy, unit));
        }

        /// <summary>
        /// zoom a rectangle
        /// </summary>
        /// <param name="r"></param>
        /// <param name="zf"></param>
        /// <returns></returns>
        public static SD.RectangleF Zoom(SD.RectangleF r, float zf)
        {
            return new SD.RectangleF(r.Left * zf, r.Top * zf, r.Width * zf, r.Height * zf);
        }

        /// <summary>
        /// Return mirrored rect from r by specified direction in the destination rectangel
        /// </summary>
        /// <param name="r">source rectangle</param>
        /// <param name="rSrc">source total rectangle in source context</param>
        /// <param name="rDst">destination total rectangle in destination context</param>
        /// <param name="leftToRight">true : mirror direction is from left to right, otherwise, mirror direction is from right to left</param>
        /// <returns></returns>
        public static SD.RectangleF Mirror(SD.RectangleF r, SD.RectangleF rSrc, SD.RectangleF rDst, bool leftToRight)
        {
            float x = 0, y = 0, cx = 0, cy = 0;

            y = r.Y;
            cx = r.Width;
            cy = r.Height;

            if (leftToRight)
            {
                x = rDst.Right - r.Width - r.X;
            }
            else
            {
                x = rDst.Right - r.Right;
            }

            return new SD.RectangleF(x, y, cx, cy);
        }

        public static float[] FloatArrayFromString(string s)
        {

            List<float> list = new List<float>();
            string[] arr = s.Split(new char[] { ',' });
            foreach (string str in arr)
            {
                try { list.Add(float.Parse(str, CultureInfo.InvariantCulture)); }
                catch { }
            }
            return list.ToArray();
        }
        public static string FloatArrayToString(float[] a)
        {
            string result = "";
            foreach (float c in a)
                result += (c.ToString(CultureInfo.InvariantCulture) + ",");
            return result.TrimEnd(new char[] { ',' });
        }

        public static string RectangleFToString(SD.RectangleF r)
        {
            return FloatArrayToString(new float[] { r.Left, r.Top, r.Width, r.Height });
        }

        public static SD.RectangleF RectangleFFromString(string s)
        {
            try
            {
                float[] arr = FloatArrayFromString(s);
                return new SD.RectangleF(arr[0], arr[1], arr[2], arr[3]);
            }
            catch { return SD.RectangleF.Empty; }
        }

        public static string PointFToString(SD.PointF p)
        {
            return FloatArrayToString(new float[] { p.X, p.Y });
        }

        public static SD.PointF PointFFromString(string s)
        {
            try
            {
                float[] arr = FloatArrayFromString(s);
                return new SD.PointF(arr[0], arr[1]);
            }
            catch { return SD.PointF.Empty; }
        }

        public static int ColorToInt32(SD.Color color)
        {
            int result = 0;
            result |= color.R;
            result |= color.G << 8;
            result |= color.B << 16;
            return result;
        }

        public static SD.Color Int32ToColor(int c)
        {
            return SD.Color.FromArgb(Lobyte(c),Lobyte(c>>8),Lobyte(c>>16));
        }

        public static byte Lobyte(int dw)
        {
            return (byte)(dw & 0xFF);
        }

        public static byte Hibyte(int dw)
        {
            return (byte)(dw >> 8);
        }
    }
}

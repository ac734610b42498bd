using System;
using System.Xml;
using System.Drawing;
using System.Globalization;

namespace NETCommon
{
    /// <summary>
    /// Reads and writes xml elements.
    /// </summary>
    public class ElementRW : IDisposable
    {
        private XmlElement el;
        private XmlWriter writer;
        private string elementName = "";

        /// <summary>
        /// Creates an instance fo this type from the Xml element.
        /// </summary>
        /// <param name="el"></param>
        public ElementRW(XmlElement el)
        {
            this.el = el;
        }

        /// <summary>
        /// Creates an instance for this type.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="elementName"></param>
        public ElementRW(XmlWriter writer, string elementName)
        {
            this.elementName = elementName;
            this.writer = writer;
            if (elementName != null && elementName != "")
                writer.WriteStartElement(elementName);

        }
        //------------------------------------------
        // READERS
        /// <summary>
        /// Gets the string value from the element.
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public string GetString(string colName, string defaultValue)
        {
            if (el[colName] == null)
                return defaultValue;
            else
                return el[colName].InnerText;
        }

        /// <summary>
        /// Gets the string value from the element.
        /// </summary>
        /// <param name="colName"></param>
        /// <returns></returns>
        public string GetString(string colName)
        {
            return GetString(colName, "");
        }

        /// <summary>
        /// Gets the boolean value from this element.
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public bool GetBool(string colName, bool defaultValue)
        {
            bool result = false;

            if (!bool.TryParse(GetString(colName), out result))
                result = defaultValue;

            return result;
        }

        /// <summary>
        /// Gets the boolean value from this element.
        /// </summary>
        /// <param name="colName"></param>
        /// <returns></returns>
        public bool GetBool(string colName)
        {
            return GetBool(colName, false);
        }

        /// <summary>
        /// Gets the int value from this element.
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public int GetInt32(string colName, int defaultValue)
        {
            int result = 0;
            if (!int.TryParse(GetString(colName), out result))
                result = defaultValue;

            return result;
        }

        /// <summary>
        /// Gets the int value from this element.
        /// </summary>
        /// <param name="colName"></param>
        /// <returns></returns>
        public int GetInt32(string colName)
        {
            return GetInt32(colName, 0);
        }

        /// <summary>
        /// Gets the float value from this element.
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public float GetFloat(string colName, float defaultValue)
        {
            float result = 0;
            if (!float.TryParse(GetString(colName), NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                result = defaultValue;

            return result;
        }

        /// <summary>
        /// Gets the float value from this element.
        /// </summary>
        /// <param name="colName"></param>
        /// <returns></returns>
        public float GetFloat(string colName)
        {
            return GetFloat(colName, 0);
        }

        /// <summary>
        /// Gets the double value from this element.
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public double GetDouble(string colName, double defaultValue)
        {
            double result = 0;
            if (!double.TryParse(GetString(colName), NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                result = defaultValue;

            return result;
        }

        /// <summary>
        /// Gets the double value from this element.
        /// </summary>
        /// <param name="colName"></param>
        /// <returns></returns>
        public double GetDouble(string colName)
        {
            return GetDouble(colName, 0);
        }


        /// <summary>
        /// Gets the DateTime value from the element.
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public DateTime GetDate(string colName, DateTime defaultValue)
        {
            string dateVal = GetString(colName);
            if (string.IsNullOrEmpty(dateVal))
                return defaultValue;

            try
            {
                return DateTime.ParseExact(dateVal, "yyyy/MM/dd", CultureInfo.InvariantCulture);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Gets the point cord from this element.
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="defVal"></param>
        /// <returns></returns>
        public Point GetPoint(string colName, Point defVal)
        {
            string pv = GetString(colName);
            if (string.IsNullOrEmpty(pv))
                return defVal;

            string[] cord = pv.Split(new char[] { ',' });
            if (cord.Length != 2)
                return defVal;

            try
            {
                return new Point(int.Parse(cord[0]), int.Parse(cord[1]));
            }
            catch
            {
                return defVal;
            }
        }

        /// <summary>
        /// Gets the point cord from this element.
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="defVal"></param>
        /// <returns></returns>
        public PointF GetPoint(string colName, PointF defVal)
        {
            string pv = GetString(colName);
            if (string.IsNullOrEmpty(pv))
                return defVal;

            string[] cord = pv.Split(new char[] { ',' });
            if (cord.Length != 2)
                return defVal;

            try
            {
                return new PointF(float.Parse(cord[0], CultureInfo.InvariantCulture), float.Parse(cord[1], CultureInfo.InvariantCulture));
            }
            catch
            {
                return defVal;
            }
        }

        /// <summary>
        /// Gets the rectangle from this element.
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="defVal"></param>
        /// <returns></returns>
        public RectangleF GetRectangle(string colName, RectangleF defVal)
        {
            string pv = GetString(colName);
            if (string.IsNullOrEmpty(pv))
                return defVal;

            string[] cord = pv.Split(new char[] { ',' });
            if (cord.Length != 4)
                return defVal;

            try
            {
                return new RectangleF(float.Parse(cord[0], CultureInfo.InvariantCulture), float.Parse(cord[1], CultureInfo.InvariantCulture), float.Parse(cord[2], CultureInfo.InvariantCulture), float.Parse(cord[3], CultureInfo.InvariantCulture));
            }
            catch
            {
                return defVal;
            }
        }

        //------------------------------------
        // WRITERS
        /// <summary>
        /// Writes the specified sting value.
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="value"></param>
        public void WriteString(string colName, string value)
        {
            writer.WriteElementString(colName, value);
        }

        /// <summary>
        /// Writes the bool value.
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="value"></param>
        public void WriteBool(string colName, bool value)
        {
            writer.WriteElementString(colName, value.ToString());
        }

        /// <summary>
        /// Writes the int32 value.
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="value"></param>
        public void WriteInt32(string colName, int value)
        {
            writer.WriteElementString(colName, value.ToString());
        }

        /// <summary>
        /// Writes the float value.
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="value"></param>
        public void WriteFloat(string colName, float value)
        {
            writer.WriteElementString(colName, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes the double value.
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="value"></param>
        public void WriteDouble(string colName, double value)
        {
            writer.WriteElementString(colName, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes the date value.
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="dt"></param>
        public void WriteDate(string colName, DateTime dt)
        {
            writer.WriteElementString(colName, dt.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes the specified point.
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="p"></param>
        public void WritePoint(string colName, PointF p)
        {
            writer.WriteElementString(colName, p.X.ToString(CultureInfo.InvariantCulture) + "," + p.Y.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes the specified point.
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="p"></param>
        public void WritePoint(string colName, Point p)
        {
            writer.WriteElementString(colName, p.X.ToString(CultureInfo.InvariantCulture) + "," + p.Y.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes the rect.
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="r"></param>
        public void WriteRectangle(string colName, RectangleF r)
        {
            writer.WriteElementString(colName, r.Left.ToString(CultureInfo.InvariantCulture) + "," + r.Top.ToString(CultureInfo.InvariantCulture) + "," + r.Width.ToString(CultureInfo.InvariantCulture) + "," + r.Height.ToString(CultureInfo.InvariantCulture));
        }
        //----------------------------
        #region IDisposable Members

        /// <summary>
        /// Disposes the internal writer.
        /// </summary>
        public void Dispose()
        {
            if (writer != null)
            {
                if (elementName != null && elementName != "")
                    writer.WriteEndElement();

                writer = null;
                elementName = null;
            }
        }

        #endregion
    }
}

/*
 * Reads values from XML elements as if they were columns of a record, either from one fixed
 * element or by stepping through sibling elements of a given name under a parent. Read moves the
 * current element and the getters read its child elements. In the parent form, Read must therefore
 * be called before any getter.
 */
using System.Xml;

namespace NETCommon.DataAccess
{
    public class DbxReader
    {
        XmlElement el;
        XmlElement elParent;
        string recordElementName;
        bool finished = false;
        public DbxReader(XmlElement el)
        {
            this.el = el;
        }
        public DbxReader(XmlElement elParent, string recordElementName)
        {
            this.recordElementName = recordElementName;
            this.elParent = elParent;
        }
        public string GetString(string elementName, string defaultValue)
        {
            if (el[elementName] == null)
                return defaultValue;
            return el[elementName].InnerText;
        }
        public string GetString(string elementName)
        {
            return GetString(elementName,"");
        }
        /// <summary>
        /// A missing or empty child gives the default; any other text goes through int.Parse, which
        /// throws on non-numeric text.
        /// </summary>
        public int GetInt32(string elementName, int defaultValue)
        {
            string s = GetString(elementName, "");
            return s == "" ? defaultValue : int.Parse(s);
        }
        public bool GetBool(string elementName, bool defaultValue)
        {
            string s = GetString(elementName, "");
            return s == "" ? defaultValue : bool.Parse(s);
        }
        /// <summary>
        /// In the single-element form Read returns false. In the parent form, the first call takes
        /// the parent's first child with the record name. Later calls skip text, comments and other
        /// elements to reach the next sibling of that name, and once none is left every call
        /// returns false.
        /// </summary>
        public bool Read()
        {
            if(recordElementName == null || elParent == null) return false;
            if(finished)
                return false;
            if(el == null)
            {
                el = elParent[recordElementName];
                return el != null;
            }
            XmlNode xn = el;
            while ((xn = xn.NextSibling) != null)
            {
                if (xn.NodeType == XmlNodeType.Element && xn.Name == recordElementName)
                {
                    break;
                }                
            }
            el = xn as XmlElement;
            if(el == null)
                finished = true;
            return el != null;

        }
    }
}

using System.Text;
using System.Xml;

namespace NETCommon
{
    /// <summary>
    /// Define a xml data object.
    /// </summary>
    public abstract class XmlDataObject : IXmlDataObject
    {
        /// <summary>
        /// Reads the data from the xml element without instantiating the object.
        /// </summary>
        /// <param name="el"></param>
        public abstract void ReadFromXml(XmlElement el);
        /// <summary>
        /// Writes the data to the xml writer. Writes the object declaration element if writeElement is true.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="writeElement"></param>
        public abstract void WriteToXml(XmlWriter writer, bool writeElement);
        /// <summary>
        /// Dumps to an xml string.
        /// </summary>
        /// <returns></returns>
        public virtual string ToXml(ConformanceLevel confLevel, bool omitXmlDecl)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriter writer = XmlWriter.Create(sb, CreateXmlSettings(confLevel, omitXmlDecl));
            WriteToXml(writer, true);

            writer.Flush();
            writer.Close();

            return sb.ToString();
        }

        /// <summary>
        /// Writes xml to a file.
        /// </summary>
        /// <param name="filePath"></param>
        public virtual void ToFile(string filePath)
        {
            XmlWriter writer = XmlWriter.Create(filePath, CreateXmlSettings(ConformanceLevel.Document, false));
            try
            {
                WriteToXml(writer, true);

                writer.Flush();
            }
            finally
            {
                writer.Close();
            }
        }

        /// <summary>
        /// Initializes from the specified xml string.
        /// </summary>
        /// <param name="xml"></param>
        public virtual void FromXml(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            ReadFromXml(doc.DocumentElement);
        }

        /// <summary>
        /// Reads from the specified xml file.
        /// </summary>
        /// <param name="filePath"></param>
        public virtual void FromFile(string filePath)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(filePath);

            ReadFromXml(doc.DocumentElement);
        }

        /// <summary>
        /// Creates a xml writer settings for this object.
        /// </summary>
        /// <param name="confLevel"></param>
        /// <param name="omitXmlDecl"></param>
        /// <returns></returns>
        protected virtual XmlWriterSettings CreateXmlSettings(ConformanceLevel confLevel, bool omitXmlDecl)
        {
            return new XmlWriterSettings()
            {
                ConformanceLevel = confLevel,
                OmitXmlDeclaration = omitXmlDecl,
                Indent = true,
                CloseOutput = true
            };
        }
    }
}

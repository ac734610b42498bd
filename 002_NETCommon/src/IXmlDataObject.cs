/*
 * Contract for objects that load themselves from an XML element and write themselves to an
 * XmlWriter.
 */
using System.Xml;

namespace NETCommon
{
    public interface IXmlDataObject
    {
        void ReadFromXml(XmlElement el);
        void WriteToXml(XmlWriter writer, bool writeElement);
    }
}

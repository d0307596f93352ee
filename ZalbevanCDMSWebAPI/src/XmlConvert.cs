using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.WebAPI
{
    /// <summary>
    /// XML helpers for the SAP and BigQuery exchanges, written from their callers.
    /// </summary>
    public static class XmlConvert
    {
        /// <summary>
        /// Trims every string property of every item and returns the items as a list.
        /// </summary>
        public static List<T> Trim<T>(IList<T> items)
        {
            var stringProperties = typeof(T).GetProperties().Where(p => p.PropertyType == typeof(string) && p.CanRead && p.CanWrite).ToList();
            foreach (T item in items)
                foreach (var property in stringProperties)
                {
                    string value = (string)property.GetValue(item);
                    if (value != null)
                        property.SetValue(item, value.Trim());
                }
            return items.ToList();
        }

        /// <summary>
        /// Serializes the object with XmlSerializer into a UTF-8 XML document.
        /// </summary>
        public static string Serialization<T>(T value)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var writer = new Utf8StringWriter())
            {
                serializer.Serialize(writer, value);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Serializes the object with the given prefix bound to the namespace.
        /// </summary>
        public static string Serialize<T>(T value, string prefix, string ns, bool omitXmlDeclaration)
        {
            var serializer = new XmlSerializer(typeof(T));
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add(prefix, ns);
            var settings = new XmlWriterSettings { OmitXmlDeclaration = omitXmlDeclaration, Indent = true, Encoding = Encoding.UTF8 };
            using (var stringWriter = new Utf8StringWriter())
            {
                using (var writer = XmlWriter.Create(stringWriter, settings))
                    serializer.Serialize(writer, value, namespaces);
                return stringWriter.ToString();
            }
        }

        public static T Deserialize<T>(string xml)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new StringReader(xml))
                return (T)serializer.Deserialize(reader);
        }

        /// <summary>
        /// Indents the XML document, keeping its declaration.
        /// </summary>
        public static string FormatXml(string xml)
        {
            XDocument document = XDocument.Parse(xml);
            return (document.Declaration != null ? document.Declaration + "\r\n" : "") + document.ToString();
        }

        private class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding => Encoding.UTF8;
        }
    }
}

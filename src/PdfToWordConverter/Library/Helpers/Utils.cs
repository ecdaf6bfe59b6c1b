/*
 * Writes an object of any XmlSerializer-compatible type to an XML file and reads it back.
 * DeserializeFromXml reads what SerializeToXml writes.
 */
using System.IO;

using System.Xml;

using System.Xml.Serialization;
namespace PdfToWordConverter.Library.Helpers
{
    public static class Utils
    {
        public static void SerializeToXml<T>(T source, string filePath)
        {
            // FileMode.Create truncates an existing file, so earlier content is lost even if
            // serialization then throws.
            using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // Mapping an empty prefix to an empty namespace stops the serializer from adding
                // the default xsi and xsd declarations.
                ns.Add(string.Empty, string.Empty);

                xmlSerializer.Serialize(fs, source, ns);

            }
        }
        public static T DeserializeFromXml<T>(string filePath)
        {
            T instance;
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                // This, with a null resolver, stops the reader from processing DTDs or fetching
                // external resources.
                readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                readerSettings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(fs, readerSettings))
                {
                    instance = (T)xmlSerializer.Deserialize(reader);
                }
            }

            return instance;
        }
    }
}

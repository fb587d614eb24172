// Stand-in for the maker's runtime library VALRELIO.Runtime.Common (XML), which can't be had:
// only the members the services call, handing on to XmlSerializer.
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace VALRELIO.Runtime.Common
{
    public static class Xml
    {
        public static string SerializeToXmlStr<T>(T obj, bool omitXmlDeclaration)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                XmlWriterSettings settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), OmitXmlDeclaration = omitXmlDeclaration };
                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                {
                    new XmlSerializer(typeof(T)).Serialize(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T XmlDeserialize<T>(string xml)
        {
            using (StringReader reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}

// Stand-in for the family builder's interface library: XmlStringSerializer, objects to and from XML text.
using System.IO;
using System.Xml.Serialization;

namespace ATFRevitGrpcInterface
{
    public static class XmlStringSerializer
    {
        public static T FromXmlString<T>(string xml)
        {
            using (var reader = new StringReader(xml))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        public static string ToXmlString<T>(T value)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                return writer.ToString();
            }
        }
    }
}

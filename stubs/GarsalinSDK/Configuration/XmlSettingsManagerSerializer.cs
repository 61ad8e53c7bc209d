// Stand-in for the vendor SDK's XML settings serializer, on System.Xml.Serialization.
using System.IO;
using System.Xml.Serialization;

namespace GarsalinSDK.Configuration
{
    public class XmlSettingsManagerSerializer : ISettingsManagerSerializer
    {
        public void Serialize<T>(Stream stream, T data)
        {
            new XmlSerializer(typeof(T)).Serialize(stream, data);
        }

        public T Deserialize<T>(Stream stream)
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }
    }
}

// Stand-in for the vendor SDK's cache of XML serializers, one per type.
using System;
using System.Collections.Concurrent;
using System.Xml.Serialization;

namespace GarsalinSDK.Xml.Serialization
{
    public class XmlSerializerCache
    {
        private readonly ConcurrentDictionary<Type, XmlSerializer> m_serializers = new ConcurrentDictionary<Type, XmlSerializer>();

        public static XmlSerializerCache Default { get; } = new XmlSerializerCache();

        public XmlSerializer GetSerializer(Type type) => m_serializers.GetOrAdd(type, x => new XmlSerializer(x));
    }
}

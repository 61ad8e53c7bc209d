// Stand-in for the vendor SDK's object serializer, on Newtonsoft.Json: the object is kept as JSON with the type names it needs.
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace GarsalinSDK.Serialization
{
    public static class Serializer<T>
    {
        private static JsonSerializer Create(ISerializationBinder binder) => JsonSerializer.Create(new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            SerializationBinder = binder ?? VersionAgnosticSerializationBinder.Default,
        });

        /// <summary>
        /// Writes <paramref name="data"/> to <paramref name="stream"/>, which is left open.
        /// </summary>
        public static void SaveBinary(T data, Stream stream, ISerializationBinder binder = null)
        {
            using (var writer = new StreamWriter(stream, new UTF8Encoding(false), 4096, true))
                Create(binder).Serialize(writer, data, typeof(T));
        }

        public static T LoadBinary(Stream stream, ISerializationBinder binder = null)
        {
            using (var reader = new StreamReader(stream, Encoding.UTF8, false, 4096, true))
            using (var json = new JsonTextReader(reader))
                return Create(binder).Deserialize<T>(json);
        }
    }
}

// Stand-in for the vendor SDK's settings serializer contract.
using System.IO;

namespace GarsalinSDK.Configuration
{
    /// <summary>
    /// Writes and reads a settings object to and from a stream.
    /// </summary>
    public interface ISettingsManagerSerializer
    {
        void Serialize<T>(Stream stream, T data);

        T Deserialize<T>(Stream stream);
    }
}

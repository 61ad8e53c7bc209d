// Stand-in for the vendor SDK's usage information records.
using System.Collections.Generic;

namespace GarsalinSDK.DataMining.DataModels
{
    public record ScreenInfo(double Width, double Height);

    public record EventData(string Name, Dictionary<string, string> Values);

    public record PluginData(string Guid, string Name, Dictionary<string, string> Data);

    public record RemoteEntityData(string UniqueId, string ModelId, string ModelName, string FirmwareVersion,
        string OriginalModelId, string BaseModelId, string BaseModelName, Dictionary<string, string> Data);
}

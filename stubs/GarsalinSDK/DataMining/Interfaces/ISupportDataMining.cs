// Stand-in for the vendor SDK's contract of a host that collects usage information.
using GarsalinSDK.DataMining.DataModels;

namespace GarsalinSDK.DataMining.Interfaces
{
    public interface ISupportDataMining
    {
        TrackedInformations TrackedInfos { get; }
    }
}

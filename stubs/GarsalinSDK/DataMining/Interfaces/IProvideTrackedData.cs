// Stand-in for the vendor SDK's contract of an object that adds to the usage information.
using System.Collections.Generic;

namespace GarsalinSDK.DataMining.Interfaces
{
    public interface IProvideTrackedData
    {
        Dictionary<string, string> GetTrackedData();
    }
}

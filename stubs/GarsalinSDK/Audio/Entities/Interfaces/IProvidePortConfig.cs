// Stand-in for the vendor SDK's device whose network ports can be configured.
using System.Collections.Generic;

namespace GarsalinSDK.Audio.Entities.Interfaces
{
    /// <summary>A device whose network port configuration can be chosen.</summary>
    public interface IProvidePortConfig
    {
        bool UseSplitRedundant { get; }
        EntityValue<Dictionary<int, string>> AvailablePortConfigurations { get; }
        EntityValue<int> CurrentPortConfiguration { get; }
        bool SetPortConfiguration(int index);
    }
}

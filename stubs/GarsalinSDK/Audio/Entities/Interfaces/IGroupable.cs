// Stand-in for the vendor SDK's item that can belong to groups.
using System.Collections.Generic;

namespace GarsalinSDK.Audio.Entities.Interfaces
{
    /// <summary>An item that can belong to groups.</summary>
    public interface IGroupable
    {
        List<IGroup> Groups { get; }
    }
}

// Stand-in for the vendor SDK's entity made of items that can belong to groups.
using System.Collections.Generic;

namespace GarsalinSDK.Audio.Entities.Interfaces
{
    /// <summary>An entity made of items that can belong to groups.</summary>
    public interface IGroupableEntity
    {
        IEnumerable<IGroupable> Groupables { get; }
    }
}

// Stand-in for the vendor SDK's group of entities.
using System.Collections.Generic;
using GarsalinSDK.Entities;

namespace GarsalinSDK.Audio.Entities.Interfaces
{
    /// <summary>A group of entities.</summary>
    public interface IGroup : IEntity
    {
        List<IGroupable> Members { get; }
        void OnLinkRestored();
    }
}

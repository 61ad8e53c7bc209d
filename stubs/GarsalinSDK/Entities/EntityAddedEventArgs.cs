// Stand-in for the vendor SDK's entity-added event data.
using System;

namespace GarsalinSDK.Entities
{
    /// <summary>An entity was added.</summary>
    public class EntityAddedEventArgs : EventArgs
    {
        public EntityAddedEventArgs(IEntity entity)
        {
            Entity = entity;
        }

        public IEntity Entity { get; }
    }
}

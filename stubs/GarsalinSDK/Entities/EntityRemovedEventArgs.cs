// Stand-in for the vendor SDK's entity-removed event data.
using System;

namespace GarsalinSDK.Entities
{
    /// <summary>An entity was removed.</summary>
    public class EntityRemovedEventArgs : EventArgs
    {
        public EntityRemovedEventArgs(IEntity entity)
        {
            Entity = entity;
        }

        public IEntity Entity { get; }
    }
}

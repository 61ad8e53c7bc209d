// Stand-in for the vendor SDK's desynchronised entity waiting for the user's choice.
using GarsalinSDK.Entities;

namespace GarsalinSDK.Audio.Entities
{
    /// <summary>A desynchronised entity and the fix proposed to the user.</summary>
    public class DesynchEntityWrapper
    {
        public DesynchEntityWrapper(RemoteableEntity entity, DesyncAction action)
        {
            Entity = entity;
            Action = action;
        }

        public RemoteableEntity Entity { get; }

        /// <summary>The proposed action.</summary>
        public DesyncAction Action { get; }
    }
}

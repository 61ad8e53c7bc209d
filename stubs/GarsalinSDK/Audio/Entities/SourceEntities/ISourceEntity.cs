// Stand-in for the vendor SDK's audio source of an installed system.
using GarsalinSDK.Entities;

namespace GarsalinSDK.Audio.Entities.SourceEntities
{
    /// <summary>An audio source of an installed system.</summary>
    public interface ISourceEntity : IEntity
    {
        EntityValue<object> SourceChannelsType { get; }
        EntityValue<object> SourceFormat { get; }
        EntityValue<int> ChannelQuantity { get; }
        SourceState State { get; }
        void EnsureSharedChannelsPatching();
    }
}

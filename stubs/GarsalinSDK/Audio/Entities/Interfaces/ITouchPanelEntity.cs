// Stand-in for the vendor SDK's wall touch panel.

namespace GarsalinSDK.Audio.Entities.Interfaces
{
    /// <summary>A wall touch panel and the functions it offers.</summary>
    public interface ITouchPanelEntity : ILevelEntity
    {
        EntityValue<bool> Level { get; }
        EntityValue<bool> Mute { get; }
        EntityValue<bool> Source { get; }
        EntityValue<bool> Scenes { get; }
        EntityValue<bool> Power { get; }
        void Reset();
    }
}

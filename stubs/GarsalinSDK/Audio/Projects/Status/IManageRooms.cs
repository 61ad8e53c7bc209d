// Stand-in for the vendor SDK's plugin that manages rooms.

namespace GarsalinSDK.Audio.Projects.Status
{
    /// <summary>A plugin that manages rooms.</summary>
    public interface IManageRooms
    {
    }
}

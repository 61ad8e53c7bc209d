// Stand-in for the vendor SDK's how desynchronisations with the devices are handled.

namespace GarsalinSDK.Audio.Entities
{
    /// <summary>How a difference between an entity and its device is handled.</summary>
    public enum DesynchHandlingMode
    {
        AskUser,
        ForcefullyReadBoards,
        Forcefully,
        MessageBox,
        Ask,
        ShowWarning,
        Request,
        UseLocal,
        Write
    }
}

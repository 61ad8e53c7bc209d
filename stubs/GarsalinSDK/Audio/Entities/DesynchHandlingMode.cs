// Stand-in for the vendor SDK's how desynchronisations with the devices are handled.

namespace GarsalinSDK.Audio.Entities
{
    /// <summary>How a difference between an entity and its device is handled; some modes go by several names.</summary>
    public enum DesynchHandlingMode
    {
        /// <summary>The user is asked; the mode a project starts in.</summary>
        MessageBox,
        AskUser = MessageBox,
        Ask = MessageBox,
        ShowWarning = MessageBox,

        /// <summary>The device's values are read into the entity.</summary>
        Request,
        ForcefullyReadBoards = Request,

        /// <summary>The local values are written to the device.</summary>
        UseLocal,
        Forcefully = UseLocal,
        Write = UseLocal
    }
}

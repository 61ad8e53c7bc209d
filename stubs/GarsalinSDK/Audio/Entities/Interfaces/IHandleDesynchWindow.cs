// Stand-in for the vendor SDK's host that can gather desynchronisation windows.

namespace GarsalinSDK.Audio.Entities.Interfaces
{
    /// <summary>Gathers desynchronisation windows and shows them together.</summary>
    public interface IHandleDesynchWindow
    {
    }
}

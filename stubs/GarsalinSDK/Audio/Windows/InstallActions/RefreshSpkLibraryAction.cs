// Stand-in for the vendor SDK's install action that refreshes a speaker library.

namespace GarsalinSDK.Audio.Windows.InstallActions
{
    /// <summary>Install action: refreshes a speaker library. Does nothing in this stand-in.</summary>
    public class RefreshSpkLibraryAction
    {
    }
}

// Stand-in for the vendor SDK's install action that loads an active speaker preset.

namespace GarsalinSDK.Audio.Windows.InstallActions
{
    /// <summary>Install action: loads an active speaker preset. Does nothing in this stand-in.</summary>
    public class LoadActiveSpeakerPresetAction
    {
    }
}

// Stand-in for the vendor SDK's install action that loads a speaker preset.

namespace GarsalinSDK.Audio.Windows.InstallActions
{
    /// <summary>Install action: loads a speaker preset. Does nothing in this stand-in.</summary>
    public class LoadSpeakerPresetAction
    {
    }
}

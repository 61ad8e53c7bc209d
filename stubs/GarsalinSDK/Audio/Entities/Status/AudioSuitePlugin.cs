// Stand-in for the vendor SDK's base class of the audio suite plugins.
using GarsalinSDK.Plugins;

namespace GarsalinSDK.Audio.Entities.Status
{
    /// <summary>Base class of the plugins that add whole suites to the audio system.</summary>
    public abstract class AudioSuitePlugin : Plugin
    {
    }
}

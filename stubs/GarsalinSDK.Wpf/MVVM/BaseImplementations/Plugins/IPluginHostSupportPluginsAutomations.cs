// Stand-in for the vendor SDK's contract of a plugin host that starts plugin automations.
namespace GarsalinSDK.MVVM.BaseImplementations.Plugins
{
    /// <summary>A plugin host that tells the plugins when their automations may start.</summary>
    public interface IPluginHostSupportPluginsAutomations
    {
    }
}

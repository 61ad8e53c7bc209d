// Stand-in for the vendor SDK's contract of a plugin host that starts plugin automations.
using System;

namespace GarsalinSDK.MVVM.BaseImplementations.Plugins
{
    /// <summary>A plugin host that tells the plugins when their automations may start.</summary>
    public interface IPluginHostSupportPluginsAutomations
    {
        /// <summary>Raised once, when the plugins may start their automations.</summary>
        event EventHandler<PluginHostPluginsAutomationsReadyEventArgs> OnPluginsAutomationsReady;
    }
}

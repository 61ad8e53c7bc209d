// Stand-in for the vendor SDK's "plugin automations may start" event arguments.
using System;

namespace GarsalinSDK.MVVM.BaseImplementations.Plugins
{
    /// <summary>Raised by a plugin host when the plugins may start their automations.</summary>
    public class PluginHostPluginsAutomationsReadyEventArgs : EventArgs
    {
    }
}

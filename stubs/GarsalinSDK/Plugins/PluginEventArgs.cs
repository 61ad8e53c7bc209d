// Stand-in for the vendor SDK's plugin event data.
using System;

namespace GarsalinSDK.Plugins
{
    public class PluginFoundEventArgs : EventArgs
    {
        public PluginFoundEventArgs(PluginToken token)
        {
            Token = token;
        }

        public PluginToken Token { get; }
    }

    public class PluginActivatedEventArgs : EventArgs
    {
        public PluginToken Token { get; }
    }
}

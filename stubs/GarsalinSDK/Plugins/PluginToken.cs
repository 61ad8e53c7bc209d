// Stand-in for the vendor SDK's plugin token (describes a plugin found on disk).
using System;

namespace GarsalinSDK.Plugins
{
    /// <summary>Describes a plugin found by the plugin manager.</summary>
    public class PluginToken
    {
        /// <summary>The plugin id.</summary>
        public Guid Guid { get; set; }

        /// <summary>The plugin name.</summary>
        public string Name { get; set; }

        /// <summary>The plugin version.</summary>
        public Version Version { get; set; }

        /// <summary>The plugin base type the plugin derives from.</summary>
        public Type BaseType { get; set; }
    }
}

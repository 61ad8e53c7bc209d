// Stand-in for the vendor SDK's WPF resources plugin base class.
using GarsalinSDK.Plugins;

namespace GarsalinSDK.Windows.Plugins
{
    /// <summary>Base class of the plugins that bring WPF resources.</summary>
    public abstract class WpfResourcesPlugin : Plugin
    {
    }
}

// Stand-in for the vendor SDK's plugin base class.
namespace GarsalinSDK.Plugins
{
    /// <summary>Base class of the plugins.</summary>
    public abstract class Plugin
    {
        public PluginToken Token { get; set; }
    }
}

// Stand-in for the vendor SDK's skin plugin base class.
using GarsalinSDK.Plugins;

namespace GarsalinSDK.Windows.Skinning
{
    /// <summary>Base class of the plugins that bring a skin.</summary>
    public abstract class SkinPlugin : Plugin
    {
    }
}

// Stand-in for the vendor SDK's plugin base classes by kind.
namespace GarsalinSDK.Plugins
{
    /// <summary>Adds a device protocol.</summary>
    public abstract class ProtocolHandlerPlugin : Plugin
    {
    }

    /// <summary>Extends a device protocol.</summary>
    public abstract class ProtocolExtensionPlugin : Plugin
    {
    }

    /// <summary>Adds entity models.</summary>
    public abstract class EntityModelPlugin : Plugin
    {
    }

    /// <summary>Adds entity models built on other models.</summary>
    public abstract class CustomEntityModelPlugin : Plugin
    {
    }
}

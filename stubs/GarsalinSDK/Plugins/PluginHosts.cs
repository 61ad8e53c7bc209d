// Stand-in for the vendor SDK's contracts of the hosts plugins run in.
using GarsalinSDK.Entities;
using GarsalinSDK.Network;

namespace GarsalinSDK.Plugins
{
    public interface IPluginHost
    {
        string PluginsDirectory { get; }
    }

    public interface IProtocolHandlerPluginHost
    {
        ProtocolManager ProtocolManager { get; }
    }

    public interface IEntityModelPluginHost
    {
        EntityModelManager ModelManager { get; }
    }
}

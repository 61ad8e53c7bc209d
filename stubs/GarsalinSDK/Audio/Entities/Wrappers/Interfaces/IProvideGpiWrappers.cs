// Stand-in for the vendor SDK's entity that shows the GPIs of a device.

namespace GarsalinSDK.Audio.Entities.Wrappers.Interfaces
{
    /// <summary>An entity that shows the general purpose inputs of a device.</summary>
    public interface IProvideGpiWrappers
    {
    }
}

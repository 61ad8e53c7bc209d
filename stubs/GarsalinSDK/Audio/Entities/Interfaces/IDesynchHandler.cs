// Stand-in for the vendor SDK's handler of the desynchronisations with the devices.
using GarsalinSDK.Events;

namespace GarsalinSDK.Audio.Entities.Interfaces
{
    /// <summary>Decides how differences between entities and devices are handled.</summary>
    public interface IDesynchHandler
    {
        DesynchHandlingMode DesynchAction { get; set; }
    }
}

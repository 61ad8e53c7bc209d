// Stand-in for the vendor SDK's device with a mains current limiter.

namespace GarsalinSDK.Audio.Entities.Interfaces
{
    /// <summary>A device with a mains current limiter.</summary>
    public interface IProvideMainsLimit
    {
        EntityValue<double> MainsCurrentLimit { get; }
    }
}

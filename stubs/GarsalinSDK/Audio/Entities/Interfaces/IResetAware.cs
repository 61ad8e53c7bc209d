// Stand-in for the vendor SDK's entity told when it is reset.

namespace GarsalinSDK.Audio.Entities.Interfaces
{
    /// <summary>An entity told when it has been reset.</summary>
    public interface IResetAware
    {
        void OnReset();
    }
}

// Stand-in for the vendor SDK's equalizer of an entity.

namespace GarsalinSDK.Audio.Common.Equalizers.Interfaces
{
    /// <summary>An equalizer.</summary>
    public interface IEqualizer
    {
        void Reset();
    }
}

// Stand-in for the vendor SDK's read-only equalizer layer linked to a layer of another entity.

namespace GarsalinSDK.Audio.Common.Equalizers.Interfaces
{
    /// <summary>A read-only equalizer layer linked to the layer of another entity.</summary>
    public interface ILinkedReadOnlyLayer : IReadOnlyLayer
    {
        IEqualizerLayer LinkSourceLayer { get; }
    }
}

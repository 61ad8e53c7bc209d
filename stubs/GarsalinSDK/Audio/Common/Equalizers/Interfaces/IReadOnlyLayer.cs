// Stand-in for the vendor SDK's equalizer layer shown read-only, copied from another layer.

namespace GarsalinSDK.Audio.Common.Equalizers.Interfaces
{
    /// <summary>A read-only equalizer layer that shows another layer.</summary>
    public interface IReadOnlyLayer : IEqualizerLayer
    {
        IEqualizerLayer ReferenceLayer { get; }
    }
}

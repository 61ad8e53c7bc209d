// Stand-in for the vendor SDK's layer of an equalizer (a set of filters).

namespace GarsalinSDK.Audio.Common.Equalizers.Interfaces
{
    /// <summary>A layer of an equalizer: a set of filters.</summary>
    public interface IEqualizerLayer
    {
        /// <summary>The element (entity) at the top of the tree this layer belongs to.</summary>
        object RootElement();
    }
}

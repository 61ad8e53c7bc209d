// Stand-in for the vendor SDK's entity that features can be attached to.

namespace GarsalinSDK.Audio.Entities.Features
{
    /// <summary>An entity that features can be attached to.</summary>
    public interface IFeatureable
    {
    }
}

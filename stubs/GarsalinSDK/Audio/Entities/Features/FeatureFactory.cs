// Stand-in for the vendor SDK's factory of a feature offered by a feature plugin.

namespace GarsalinSDK.Audio.Entities.Features
{
    /// <summary>Makes one kind of feature; tells whether it can be attached now.</summary>
    public class FeatureFactory
    {
        public bool CanAttach()
        {
            return false;
        }
    }
}

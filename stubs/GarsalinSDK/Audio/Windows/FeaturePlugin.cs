// Stand-in for the vendor SDK's base class of the feature plugins.
using System.Collections.Generic;
using GarsalinSDK.Audio.Entities.Features;
using GarsalinSDK.Plugins;

namespace GarsalinSDK.Audio.Windows
{
    /// <summary>Base class of the plugins that add features to the audio system.</summary>
    public abstract class FeaturePlugin : Plugin
    {
        public List<FeatureFactory> FeatureFactories { get; } = new List<FeatureFactory>();

        public bool TryAttach(IFeatureable target)
        {
            return false;
        }

        public bool TryDetach(IFeatureable target)
        {
            return false;
        }
    }
}

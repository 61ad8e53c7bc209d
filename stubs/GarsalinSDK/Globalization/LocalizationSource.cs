// Stand-in for the vendor SDK's localization source: the resource set a group of text keys is read from.
using System.Resources;

namespace GarsalinSDK.Globalization
{
    public class LocalizationSource
    {
        public LocalizationSource(ResourceManager resourceManager)
        {
            ResourceManager = resourceManager;
        }

        public ResourceManager ResourceManager { get; }
    }
}

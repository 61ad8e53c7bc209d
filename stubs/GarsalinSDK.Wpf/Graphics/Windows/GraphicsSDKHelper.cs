// Stand-in for the vendor SDK's graphics set-up helper.
namespace GarsalinSDK.Graphics.Windows
{
    /// <summary>Set-up of the SDK's graphics types.</summary>
    public static class GraphicsSDKHelper
    {
        /// <summary>Registers the type converters of the SDK's graphics types; none exist in this stand-in.</summary>
        public static void RegisterTypeConverters()
        {
        }
    }
}

// Stand-in for the vendor SDK's skin manager (plain stand-in: one built-in skin, the application's own resources).
using System.Collections.Generic;

namespace GarsalinSDK.Windows.Skinning
{
    /// <summary>The available skins.</summary>
    public static class SkinManager
    {
        /// <summary>The available skins: only the default one, which is the application's own resources.</summary>
        public static IReadOnlyList<Skin> Skins { get; } = new[] { new Skin("default") };

        /// <summary>Activates the skin; the default skin is the resources already loaded, so nothing changes.</summary>
        public static void Activate(Skin skin)
        {
        }
    }
}

// Stand-in for the vendor SDK's skin (a named theme).
namespace GarsalinSDK.Windows.Skinning
{
    /// <summary>A named visual theme.</summary>
    public class Skin
    {
        /// <summary>Creates the skin.</summary>
        public Skin(string name)
        {
            Name = name;
        }

        /// <summary>The skin name.</summary>
        public string Name { get; }
    }
}

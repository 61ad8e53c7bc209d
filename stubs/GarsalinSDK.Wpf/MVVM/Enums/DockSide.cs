// Stand-in for the vendor SDK's docking side.
namespace GarsalinSDK.MVVM.Enums
{
    /// <summary>The side an item docks to.</summary>
    public enum DockSide
    {
        /// <summary>The left side.</summary>
        Left,

        /// <summary>The right side.</summary>
        Right
    }
}

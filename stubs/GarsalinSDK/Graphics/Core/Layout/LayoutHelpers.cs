// Stand-in for the vendor SDK's layout helpers (its namespace is imported by the program; no member is used).
namespace GarsalinSDK.Graphics.Core.Layout
{
    public static class LayoutHelpers
    {
    }
}

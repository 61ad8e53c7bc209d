// Stand-in for the vendor SDK's graphics helpers (its namespace is imported by the program; no member is used).
namespace GarsalinSDK.Graphics.Common.Helpers
{
    public static class GraphicsHelpers
    {
    }
}

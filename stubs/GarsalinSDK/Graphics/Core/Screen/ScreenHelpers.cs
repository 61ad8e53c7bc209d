// Stand-in for the vendor SDK's screen helpers (its namespace is imported by the program; no member is used).
namespace GarsalinSDK.Graphics.Core.Screen
{
    public static class ScreenHelpers
    {
    }
}

// Stand-in for the vendor SDK's component value helpers (its namespace is imported by the program; no member is used).
namespace GarsalinSDK.Entities.Components.Values
{
    public static class ComponentValues
    {
    }
}

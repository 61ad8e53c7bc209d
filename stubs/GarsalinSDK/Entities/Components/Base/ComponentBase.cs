// Stand-in for the vendor SDK's component base helpers (its namespace is imported by the program; no member is used).
namespace GarsalinSDK.Entities.Components.Base
{
    public static class ComponentBase
    {
    }
}

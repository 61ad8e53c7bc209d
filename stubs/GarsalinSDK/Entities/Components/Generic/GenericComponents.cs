// Stand-in for the vendor SDK's generic components (its namespace is imported by the program; no member is used).
namespace GarsalinSDK.Entities.Components.Generic
{
    public static class GenericComponents
    {
    }
}

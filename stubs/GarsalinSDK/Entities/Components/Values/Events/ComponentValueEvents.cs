// Stand-in for the vendor SDK's component value events (its namespace is imported by the program; no member is used).
namespace GarsalinSDK.Entities.Components.Values.Events
{
    public static class ComponentValueEvents
    {
    }
}

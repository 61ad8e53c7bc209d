// Stand-in for the vendor SDK's event states.
namespace GarsalinSDK.Events.Enums
{
    public enum EventState
    {
        Active,
        Inactive,
    }
}

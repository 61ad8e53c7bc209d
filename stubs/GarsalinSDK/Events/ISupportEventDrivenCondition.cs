// Stand-in for the vendor SDK's contract of an event source.
namespace GarsalinSDK.Events
{
    public interface ISupportEventDrivenCondition
    {
        event GarsalinEventHandler RaiseEvent;

        void FireEvent(bool active, string eventIdentifier, params object[] values);
    }
}

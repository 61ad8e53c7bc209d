// Stand-in for the vendor web service's event severities.
namespace GarsalinSDK.WebSDK.EventsManager.Enums
{
    public enum EventSeverity
    {
        Info,
        Success,
        Warning,
        Error,
    }
}

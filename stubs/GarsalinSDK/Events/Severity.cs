// Stand-in for the vendor SDK's event severities.
namespace GarsalinSDK.Events
{
    public enum Severity
    {
        Success,
        Warning,
        Error,
    }
}

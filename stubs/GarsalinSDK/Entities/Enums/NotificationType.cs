// Stand-in for the vendor SDK's kinds of user notification.
namespace GarsalinSDK.Entities.Enums
{
    /// <summary>Kind of a notification; the plural names are the same kinds.</summary>
    public enum NotificationType
    {
        Message,
        Warning,
        Error,
        Infos = Message,
        Warnings = Warning,
        Errors = Error,
    }
}

// Stand-in for the vendor SDK's provider of user notifications.
using GarsalinSDK.Entities.Enums;

namespace GarsalinSDK.Entities
{
    /// <summary>Shows notifications to the user.</summary>
    public interface INotificationProvider
    {
        /// <summary>Shows a notification; a persistent one stays until the user dismisses it.</summary>
        void ShowNotification(string title, string content, NotificationType type, bool persistent = false);

        /// <summary>Shows a notification that hides itself after <paramref name="seconds" />.</summary>
        void ShowNotification(string title, string content, NotificationType type, int seconds);
    }
}

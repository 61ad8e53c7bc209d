namespace Armonia.UI.Notifications
{
    using GarsalinSDK.Entities.Enums;

    /// <summary>
    /// One notification of the notification center.
    /// </summary>
    public class Notification
    {
        public Notification(string title, string body, NotificationType type)
        {
            Title = title;
            Body = body;
            Type = type;
        }

        public string Title { get; }

        public string Body { get; }

        public NotificationType Type { get; }
    }
}

namespace Armonia.UI.Notifications
{
    using System;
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
            Time = DateTime.Now;
        }

        public string Title { get; }

        public string Body { get; }

        public NotificationType Type { get; }

        /// <summary>When the notification was raised.</summary>
        public DateTime Time { get; }
    }
}

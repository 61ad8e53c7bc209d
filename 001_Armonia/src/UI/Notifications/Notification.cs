namespace Armonia.UI.Notifications
{
    /// <summary>
    /// One notification of the notification center.
    /// </summary>
    public class Notification
    {
        public Notification(string title, string body)
        {
            Title = title;
            Body = body;
        }

        public string Title { get; }

        public string Body { get; }
    }
}

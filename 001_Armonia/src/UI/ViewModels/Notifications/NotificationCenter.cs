namespace Armonia.UI.ViewModels.Notifications
{
    using System;
    using System.Threading.Tasks;
    using Armonia.UI.Notifications;
    using Caliburn.Micro;
    using GarsalinSDK.Entities;
    using GarsalinSDK.Entities.Enums;

    /// <summary>
    /// Base of the notification center: notifications are added on the UI thread, newest first;
    /// a persistent one opens the center, a timed one opens it for a while.
    /// </summary>
    public class NotificationCenter : PropertyChangedBase, INotificationCenter
    {
        private bool m_isOpen;

        /// <summary>The notifications, newest first.</summary>
        public BindableCollection<Notification> Notifications { get; } = new BindableCollection<Notification>();

        /// <summary>True while the center is shown over the shell.</summary>
        public bool IsOpen
        {
            get => m_isOpen;
            set { m_isOpen = value; NotifyOfPropertyChange(() => IsOpen); }
        }

        /// <summary>Adds a notification; a persistent one also opens the center.</summary>
        public void ShowNotification(string title, string content, NotificationType type, bool persistent = false)
        {
            Execute.OnUIThread(() =>
            {
                Notifications.Insert(0, new Notification(title, content));
                if (persistent)
                    IsOpen = true;
            });
        }

        /// <summary>Adds a notification and opens the center for <paramref name="seconds"/>.</summary>
        public void ShowNotification(string title, string content, NotificationType type, int seconds)
        {
            ShowNotification(title, content, type, true);
            Task.Delay(TimeSpan.FromSeconds(seconds)).ContinueWith(_ => IsOpen = false);
        }
    }
}

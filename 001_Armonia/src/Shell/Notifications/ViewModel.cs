/*
 * Exports the shared notification center under both the notification center and notification
 * provider contracts, adding no members of its own.
 */
namespace Armonia.Shell.Notifications
{
    using System.ComponentModel.Composition;
    using Armonia.UI.Notifications;
    using Armonia.UI.ViewModels.Notifications;
    using GarsalinSDK.Entities;

    [Export(typeof(INotificationCenter))]
    [Export(typeof(INotificationProvider))]
    public class ViewModel : NotificationCenter
    {
    }
}

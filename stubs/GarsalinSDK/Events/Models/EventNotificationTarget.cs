// Stand-in for the vendor SDK's recipient of event e-mails.
using GarsalinSDK.Events.Enums;

namespace GarsalinSDK.Events.Models
{
    public class EventNotificationTarget
    {
        public string Name { get; set; }

        public string Email { get; set; }

        public string LanguageCode { get; set; }

        public EventNotificationLevel NotificationLevel { get; set; }
    }
}

// Stand-in for the vendor SDK's levels of event e-mail notification.
using System;

namespace GarsalinSDK.Events.Enums
{
    [Flags]
    public enum EventNotificationLevel
    {
        Disabled = 0,
        Info = 1,
        Warning = 2,
        Error = 4,
    }
}

/*
 * Converts between the SDK severity and the web events manager's EventSeverity in both directions,
 * member for member, so Error, Success and Warning survive a round trip: Severity.Warning becomes
 * EventSeverity.Warning and then Severity.Warning again.
 */
using System;
using GarsalinSDK.WebSDK.EventsManager.Enums;

namespace Armonia.Extensions
{
    public static class SeverityExtensions
    {
        public static EventSeverity ToEventSeverity(this GarsalinSDK.Events.Severity severity)
        {
			switch (severity)
			{
				case GarsalinSDK.Events.Severity.Error:
					return EventSeverity.Error;
				case GarsalinSDK.Events.Severity.Success:
					return EventSeverity.Success;
				case GarsalinSDK.Events.Severity.Warning:
					return EventSeverity.Warning;
				// Any other severity throws ArgumentOutOfRangeException carrying the value.
				default:
					throw new ArgumentOutOfRangeException(nameof(severity), severity, null);
			}
        }

        public static GarsalinSDK.Events.Severity ToSeverity(this EventSeverity eventSeverity)
        {
			switch (eventSeverity)
			{
				case EventSeverity.Error:
					return GarsalinSDK.Events.Severity.Error;
				case EventSeverity.Success:
					return GarsalinSDK.Events.Severity.Success;
				case EventSeverity.Warning:
					return GarsalinSDK.Events.Severity.Warning;
				// Likewise, an unmapped EventSeverity throws rather than falling back to a
				// default.
				default:
					throw new ArgumentOutOfRangeException(nameof(eventSeverity), eventSeverity, null);
			}
        }
    }
}

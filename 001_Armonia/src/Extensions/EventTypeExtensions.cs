/*
 * Converts the SDK's event type into the web events manager's EventType of the same name, for the
 * three members Unassigned, DiagnosticsTest and SpeakerPreset.
 */
using System;
using GarsalinSDK.WebSDK.EventsManager.Enums;

namespace Armonia.Extensions
{
    public static class EventTypeExtensions
    {
        public static EventType ToWebEventType(this GarsalinSDK.Events.Enums.EventType type)
        {
			switch (type)
			{
                case GarsalinSDK.Events.Enums.EventType.Unassigned:
                    return EventType.Unassigned;
                case GarsalinSDK.Events.Enums.EventType.DiagnosticsTest:
                    return EventType.DiagnosticsTest;
                case GarsalinSDK.Events.Enums.EventType.SpeakerPreset:
                    return EventType.SpeakerPreset;
                // Any other value, including one cast from an undefined number, throws
                // ArgumentOutOfRangeException carrying that value.
                default:
					throw new ArgumentOutOfRangeException(nameof(type), type, null);
			}
        }
    }
}

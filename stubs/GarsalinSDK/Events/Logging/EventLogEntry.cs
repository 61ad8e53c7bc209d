// Stand-in for the vendor SDK's event log entry.
using System;
using GarsalinSDK.Events.Enums;

namespace GarsalinSDK.Events.Logging
{
    public class EventLogEntry
    {
        public EventState State { get; set; }

        public string EventGroupId { get; set; }

        public string EventId { get; set; }

        public string DistinguishedId { get; set; }

        public Severity Severity { get; set; }

        public EventType EventType { get; set; }

        public string Source { get; set; }

        public string SourceDetails { get; set; }

        public string ProjectName { get; set; }

        public string ProjectId { get; set; }

        public DateTime Timestamp { get; set; }

        public string[] Data { get; set; } = Array.Empty<string>();
    }
}

// Stand-in for the vendor web service's event notification request.
using System;
using System.Collections.Generic;
using GarsalinSDK.WebSDK.EventsManager.Enums;

namespace GarsalinSDK.WebSDK.EventsManager.Models.Requests
{
    public class EventsNotifyRequest
    {
        public Guid SessionId { get; set; }

        public Dictionary<Guid, Event> Events { get; set; } = new Dictionary<Guid, Event>();

        public List<Target> Targets { get; } = new List<Target>();

        public class Event
        {
            public bool IsActive { get; set; }
            public string EventGroupId { get; set; }
            public string EventId { get; set; }
            public string DistinguishedId { get; set; }
            public EventSeverity Severity { get; set; }
            public EventType EventType { get; set; }
            public string Source { get; set; }
            public string SourceDetails { get; set; }
            public string ProjectName { get; set; }
            public string ProjectId { get; set; }
            public DateTime Timestamp { get; set; }
            public string Data { get; set; }
        }

        public class Target
        {
            public string Name { get; set; }
            public string Email { get; set; }
            public string Language { get; set; }
            public List<Guid> Events { get; set; } = new List<Guid>();
        }
    }
}

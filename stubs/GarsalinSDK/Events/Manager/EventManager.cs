// Stand-in for the vendor SDK's event log: fired identifiers of known definitions become log entries, kept as XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using GarsalinSDK.Events.Enums;
using GarsalinSDK.Events.Interfaces;
using GarsalinSDK.Events.Logging;

namespace GarsalinSDK.Events.Manager
{
    public class EventManager : IEventManager
    {
        private readonly List<EventDefinition> m_definitions = new List<EventDefinition>();
        private readonly List<EventLogEntry> m_entries = new List<EventLogEntry>();
        private string m_logPath;

        public static EventManager Istance { get; } = new EventManager();

        public event EventHandler<EventLogEntry> EntryLogged;

        public void SetEventLogPath(string path)
        {
            m_logPath = path;
        }

        /// <summary>
        /// Listens to the events of <paramref name="source"/>, and takes its definitions when it provides some.
        /// </summary>
        public void StartMonitoring(ISupportEventDrivenCondition source)
        {
            if (source is IEventDefinitionProvider provider)
            {
                lock (m_definitions)
                    m_definitions.AddRange(provider.GetEventDefinitions());
            }
            source.RaiseEvent += OnRaiseEvent;
        }

        /// <summary>
        /// Writes the log to its file.
        /// </summary>
        public void SignalShutdown()
        {
            if (string.IsNullOrEmpty(m_logPath))
                return;
            lock (m_entries)
            {
                using (FileStream stream = File.Create(m_logPath))
                    new XmlSerializer(typeof(List<EventLogEntry>)).Serialize(stream, m_entries);
            }
        }

        private void OnRaiseEvent(object sender, GarsalinEvent e)
        {
            EventDefinition definition;
            lock (m_definitions)
                definition = m_definitions.FirstOrDefault(x => x.Condition.EventIdentifier == e.EventIdentifier);
            if (definition == null)
                return;
            var entry = new EventLogEntry
            {
                State = e.Active ? EventState.Active : EventState.Inactive,
                EventGroupId = definition.GroupId,
                EventId = definition.Id,
                Severity = definition.Severity,
                Source = sender?.GetType().Name,
                Timestamp = DateTime.Now,
                Data = e.Values.Select(x => x?.ToString()).ToArray(),
            };
            lock (m_entries)
                m_entries.Add(entry);
            EntryLogged?.Invoke(this, entry);
        }
    }
}

// Stand-in for the vendor SDK's usage information of a session: gathered in memory, sent nowhere.
using System;
using System.Collections.Generic;

namespace GarsalinSDK.DataMining.DataModels
{
    public class TrackedInformations
    {
        public TrackedInformations(string installId, Version version, string buildType, string processors, long memory, ScreenInfo screen)
        {
            Version = version;
            BuildType = buildType;
            Screen = screen;
        }

        public Guid SessionGuid { get; } = Guid.NewGuid();

        public Version Version { get; }

        public string BuildType { get; }

        public ScreenInfo Screen { get; }

        public string UILanguage { get; set; }

        public bool UserRegistered { get; set; }

        public bool IsGarsalinUser { get; set; }

        public List<Exception> Exceptions { get; } = new List<Exception>();

        public List<EventData> Events { get; } = new List<EventData>();

        public List<PluginData> Plugins { get; } = new List<PluginData>();

        public List<RemoteEntityData> RemoteEntities { get; } = new List<RemoteEntityData>();

        public Dictionary<string, string> ClientData { get; } = new Dictionary<string, string>();

        public List<KeyValuePair<string, Dictionary<string, string>>> ComposedData { get; } = new List<KeyValuePair<string, Dictionary<string, string>>>();

        public void AddException(Exception exception)
        {
            lock (Exceptions)
                Exceptions.Add(exception);
        }

        public void AddEventData(EventData data)
        {
            lock (Events)
                Events.Add(data);
        }

        public void AddPluginData(PluginData data)
        {
            lock (Plugins)
                Plugins.Add(data);
        }

        public void AddRemoteEntityData(RemoteEntityData data)
        {
            lock (RemoteEntities)
                RemoteEntities.Add(data);
        }

        public void AddGenericClientData(string key, string value)
        {
            lock (ClientData)
                ClientData[key] = value;
        }

        public void AddGenericComposedData(string key, Dictionary<string, string> values)
        {
            lock (ComposedData)
                ComposedData.Add(new KeyValuePair<string, Dictionary<string, string>>(key, values));
        }
    }
}

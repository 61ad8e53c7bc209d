// Stand-in for the vendor SDK's saved status of one workspace entity.
using System.Collections.Generic;
using GarsalinSDK.Entities;

namespace GarsalinSDK.Audio.Entities.Status
{
    /// <summary>The saved status of one workspace entity and its group, speaker and zone links.</summary>
    public class AudioSystemStatusEntity
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string ModelId { get; set; }
        public BaseStatus Status { get; set; }
        public List<Pair<string, string>> Groups { get; set; } = new List<Pair<string, string>>();
        public List<Pair<string, string>> Speakers { get; set; } = new List<Pair<string, string>>();
        public List<Pair<string, string>> Zones { get; set; } = new List<Pair<string, string>>();
        public List<Pair<string, string>> SubZones { get; set; } = new List<Pair<string, string>>();
    }
}

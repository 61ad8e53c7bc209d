// Stand-in for the vendor SDK's saved scene of an installed system.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GarsalinSDK.Audio.Common.InstallSys.Statuses
{
    /// <summary>A scene: the state of every zone, sub-zone and source.</summary>
    public class SceneStatus
    {
        public int Index { get; set; }
        public List<ZoneSceneStatus> Zones { get; set; } = new List<ZoneSceneStatus>();
        public List<SubZoneSceneStatus> SubZones { get; set; } = new List<SubZoneSceneStatus>();
        public List<SourceSceneStatus> Sources { get; set; } = new List<SourceSceneStatus>();

        public SceneStatus Clone()
        {
            return JsonSerializer.Deserialize<SceneStatus>(JsonSerializer.Serialize(this));
        }

        /// <summary>Compares two scenes value by value.</summary>
        public bool IsEqual(SceneStatus other)
        {
            return other != null && JsonSerializer.Serialize(this) == JsonSerializer.Serialize(other);
        }

        /// <summary>Joins the scenes read from several devices.</summary>
        public static SceneStatus ToMergedScene(List<SceneStatus> scenes)
        {
            return new SceneStatus
            {
                Index = scenes[0].Index,
                Zones = scenes.SelectMany(x => x.Zones).ToList(),
                SubZones = scenes.SelectMany(x => x.SubZones).ToList(),
                Sources = scenes.SelectMany(x => x.Sources).ToList()
            };
        }
    }
}

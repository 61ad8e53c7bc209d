// Stand-in for the vendor SDK's device with a Dante interface.
using GarsalinSDK.Entities;

namespace GarsalinSDK.Audio.Entities.Interfaces
{
    /// <summary>A device with a Dante audio network interface.</summary>
    public interface IProvideDanteInfo : IEntity
    {
        EntityValue<string> DanteName { get; }
        EntityValue<int> DanteLatency { get; }
        EntityValue<int> DanteSampleRate { get; }
        EntityValue<bool> DisableDanteTx { get; }
        void SetDanteSettings(string name, int? latency, int? sampleRate, bool? disableTx);
        bool ShouldUpdateDanteFw();
    }
}

// Stand-in for the vendor SDK's physical control (button, knob) that is wired to a GPI.
using GarsalinSDK.Audio.Entities.GPI;

namespace GarsalinSDK.Audio.Entities.PhysicalEntities
{
    /// <summary>A physical control wired to a general purpose input.</summary>
    public interface IPhysicalEntity
    {
        Gpi AssignedGpi { get; }
        void Reset();
    }
}

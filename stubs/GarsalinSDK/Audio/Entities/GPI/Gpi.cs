// Stand-in for the vendor SDK's general purpose input of a device.
using GarsalinSDK.Audio.Entities.PhysicalEntities;
using GarsalinSDK.Entities;

namespace GarsalinSDK.Audio.Entities.GPI
{
    /// <summary>A general purpose input of a device.</summary>
    public class Gpi
    {
        public IEntity RootEntity { get; set; }

        /// <summary>Wires a physical control to the input; null frees it.</summary>
        public bool TryAssign(IPhysicalEntity entity)
        {
            return true;
        }
    }
}

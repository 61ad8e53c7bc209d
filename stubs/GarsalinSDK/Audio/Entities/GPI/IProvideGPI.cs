// Stand-in for the vendor SDK's device with general purpose inputs.
using System.Collections.Generic;

namespace GarsalinSDK.Audio.Entities.GPI
{
    /// <summary>A device with general purpose inputs.</summary>
    public interface IProvideGPI
    {
        IEnumerable<Gpi> Gpis { get; }
    }
}

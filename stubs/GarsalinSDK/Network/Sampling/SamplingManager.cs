// Stand-in for the vendor SDK's network sampling (namespace imported by the host). Plain stand-in.
namespace GarsalinSDK.Network.Sampling
{
    public class SamplingManager
    {
    }
}

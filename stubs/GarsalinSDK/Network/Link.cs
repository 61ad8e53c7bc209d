// Stand-in for the vendor SDK's communication link to a device.
using GarsalinSDK.Network.Abstraction;

namespace GarsalinSDK.Network
{
    public class Link
    {
        public LinkManager Manager { get; }
    }
}

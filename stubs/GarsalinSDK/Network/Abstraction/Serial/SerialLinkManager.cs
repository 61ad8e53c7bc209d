// Stand-in for the vendor SDK's serial port link manager. Plain stand-in.
namespace GarsalinSDK.Network.Abstraction.Serial
{
    public class SerialLinkManager : LinkManager
    {
        public SerialLinkManager(string portName) : base("Serial:" + portName)
        {
        }
    }
}

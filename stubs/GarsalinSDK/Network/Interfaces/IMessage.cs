// Stand-in for the vendor SDK's contract of a device message.
namespace GarsalinSDK.Network.Interfaces
{
    public interface IMessage
    {
    }
}

// Stand-in for the vendor SDK's event notification manager contract.
namespace GarsalinSDK.Events.Interfaces
{
    public interface IEventNotificationManager
    {
    }
}

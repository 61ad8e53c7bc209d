// Stand-in for the vendor SDK's contract of a receiver of tracked events.
namespace GarsalinSDK.DataMining.Interfaces
{
    public interface ITrackedEventHandler
    {
    }
}

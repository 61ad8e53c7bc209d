// Stand-in for the vendor SDK's contract of a receiver of tracked events.
using GarsalinSDK.DataMining.DataModels;

namespace GarsalinSDK.DataMining.Interfaces
{
    public interface ITrackedEventHandler
    {
        void SignalTrackedEvent(EventData eventData);
    }
}

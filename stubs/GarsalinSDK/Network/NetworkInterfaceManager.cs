// Stand-in for the vendor SDK's list of the machine's network interface cards.
using System.Linq;
using System.Net.NetworkInformation;
using GarsalinSDK.Collections.Threading;

namespace GarsalinSDK.Network
{
    public static class NetworkInterfaceManager
    {
        public static ThreadSafeObservableList<NicDetail> NicDetails { get; } = new ThreadSafeObservableList<NicDetail>();

        /// <summary>
        /// Adds the cards that are up and not listed yet.
        /// </summary>
        public static void RefreshAvailablePorts()
        {
            foreach (NetworkInterface nic in CommunicationManager.GetAvailableNetworkInterfaces())
            {
                if (!NicDetails.Any(x => x.ID == nic.Id))
                    NicDetails.Add(new NicDetail { ID = nic.Id, Name = nic.Name });
            }
        }
    }
}

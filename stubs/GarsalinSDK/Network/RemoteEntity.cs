// Stand-in for the vendor SDK's device seen on the network. Plain stand-in.
using System;
using System.Net;
using GarsalinSDK.Network.EventArguments;

namespace GarsalinSDK.Network
{
    public class RemoteEntity
    {
#pragma warning disable CS0067
        public event EventHandler<RemoteEntityConnectedEventArgs> Connected;
        public event EventHandler<RemoteEntityDisconnectedEventArgs> Disconnected;
#pragma warning restore CS0067

        public string UniqueId { get; set; }

        public string CommunicationId { get; set; }

        public IPEndPoint CommunicationAddress { get; set; }

        public string ModelId { get; set; }

        public string SerialNumber { get; set; }

        public string FirmwareVersionString { get; set; }

        /// <summary>
        /// True when the device's address can be reached from the interface it was seen on.
        /// </summary>
        public bool IsNetworkAddressReachable() => true;

        public override string ToString() => UniqueId;
    }
}

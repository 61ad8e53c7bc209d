/*
 * Adds and removes UDP and ZMQ link managers on the host communication manager for chosen local IP
 * addresses. BeforeExecuteTest turns each NetworkInterfaceConfig into (address, action) pairs by
 * filtering the machine's available interfaces, and stores them in m_toTest; ExecuteTest needs
 * that list, so it must run afterwards. ExecuteTest then applies each action and records any
 * failure in m_failure, which ValidateTest reports.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using Armonia.Model;
using GarsalinSDK;
using GarsalinSDK.Audio.WiDSP;
using GarsalinSDK.Audio.WiDSP.WirelessNetwork;
using GarsalinSDK.Diagnostics.Logging;
using GarsalinSDK.Extensions;
using GarsalinSDK.Network;
using GarsalinSDK.Network.Abstraction;
using GarsalinSDK.Network.Abstraction.Ble;
using GarsalinSDK.Network.Abstraction.Udp;
using GarsalinSDK.Network.Abstraction.WirelessRouter;
using GarsalinSDK.Network.Abstraction.Zmq;
using GarsalinSDK.Network.Extensions;
using GarsalinSDK.Wrapper.Qualcomm;

namespace Armonia.AutoTest.Tests
{
    public class NetworkInterfacesTest : BaseTest
    {
        public List<NetworkInterfaceConfig> Interfaces { get; set; }
        private bool m_failure;
        /// <summary>
        /// Filled by BeforeExecuteTest, one entry per matching unicast address; a config matching
        /// three addresses adds three entries with the same action.
        /// </summary>
        private List<Tuple<UnicastIPAddressInformation, Actions>> m_toTest;

        public NetworkInterfacesTest()
        {
            Interfaces = new List<NetworkInterfaceConfig>();
        }

        /// <summary>
        /// Adds the UDP manager first and then the ZMQ manager; both must succeed for true.
        /// </summary>
        private bool addLinkManagers(CommunicationManager commManager, IPAddress address, IPAddress netMask)
        {
            // UDP uses local port 8001 with 8002 as its second port, ZMQ uses 7777 with 8004, both
            // with no physical address formatted with colons.
            var udpManager = new UdpLinkManager(new IPEndPoint(address, 8001), 8002, netMask, PhysicalAddress.None.ToString(":"));

            if (!commManager.AddLinkManager(udpManager))
            {
                AutoTestLogger.GetInstance().AddLog(String.Format("Adding manager {1} for ip address {0} failed!", address, udpManager), LogMessageType.WARNING);
                return false;
            }

            var zmqManager = new ZmqLinkManager(new IPEndPoint(address, 7777), 8004, netMask, PhysicalAddress.None.ToString(":"));

            if (!commManager.AddLinkManager(zmqManager))
            {
                AutoTestLogger.GetInstance().AddLog(String.Format("Adding manager {1} for ip address {0} failed!", address, zmqManager), LogMessageType.WARNING);
                // Rolls back the UDP manager so a failed start leaves the address without a lone
                // UDP manager; the result of this removal is not checked.
                commManager.RemoveLinkManager(udpManager);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes every ethernet link manager bound to the address; if none exist it returns true,
        /// and it stops at the first failed removal, leaving later ones in place.
        /// </summary>
        private bool removeLinkManagers(CommunicationManager commManager, IPAddress address)
        {
            // ToList takes a snapshot so removing managers does not alter the sequence being
            // enumerated.
            var managers = commManager.LinkManagers.Values.WhereOfType<LinkManager, IEthernetLinkManager>(x => Equals(x.LocalEndPoint.Address, address))
                                     .ToList();

            foreach (LinkManager linkManager in managers)
            {
                if (!commManager.RemoveLinkManager(linkManager))
                {
                    AutoTestLogger.GetInstance().AddLog(String.Format("Removing manager {1} for ip address {0} failed!", address, linkManager), LogMessageType.WARNING);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns false, and the test does not go on, when no configs exist, an Ip is unparsable,
        /// or nothing matched.
        /// </summary>
        public override bool BeforeExecuteTest(Host host)
        {
            if (Interfaces.Count == 0)
                return false;

            var availableInterfaces = CommunicationManager.GetAvailableNetworkInterfaces().ToList();

            var toTest = new List<Tuple<UnicastIPAddressInformation, Actions>>();

            foreach (NetworkInterfaceConfig config in Interfaces)
            {
                var filteredInterfaces = availableInterfaces.AsEnumerable();
                // A blank Id or "ALL" keeps every interface; all given filters are combined, so
                // Id, Description, Name and Ip must all match.
                if (!string.IsNullOrWhiteSpace(config.Id) && config.Id != "ALL")
                    filteredInterfaces = filteredInterfaces.Where(x => x.Id == config.Id);

                if (!string.IsNullOrWhiteSpace(config.Description))
                    filteredInterfaces = filteredInterfaces.Where(x => x.Description == config.Description);

                if (!string.IsNullOrWhiteSpace(config.Name))
                    filteredInterfaces = filteredInterfaces.Where(x => x.Name == config.Name);

                // Filters are lazy and run only when AddRange enumerates them, using this
                // iteration's config.
                var addressInformations = filteredInterfaces.SelectMany(CommunicationManager.GetAddressInformations);

                if (!string.IsNullOrWhiteSpace(config.Ip))
                {
                    IPAddress address;
                    if (!IPAddress.TryParse(config.Ip, out address))
                    {
                        AutoTestLogger.GetInstance().AddLog(String.Format("Invalid ip address specified for interface {0}", config), LogMessageType.WARNING);
                        // One bad Ip aborts the whole preparation, discarding pairs already
                        // collected from earlier configs.
                        return false;
                    }

                    addressInformations = addressInformations.Where(x => Equals(x.Address, address));
                }

                // A config that matches nothing adds nothing and is not itself an error.
                toTest.AddRange(addressInformations.Select(x => new Tuple<UnicastIPAddressInformation, Actions>(x, config.Action)));
            }

            m_toTest = toTest;

            // m_toTest is stored even when empty, and the base check runs only when at least one
            // pair exists.
            return m_toTest.Count > 0 ? base.BeforeExecuteTest(host) : false;
        }

        /// <summary>
        /// m_failure is set by any failed entry, so one failed address fails the test.
        /// </summary>
        public override void ExecuteTest(Host host)
        {
            var comManager = host.AudioSystem.CommunicationManager;

            // Reset here so a repeated run does not inherit a failure from the previous run.
            m_failure = false;

            foreach (Tuple<UnicastIPAddressInformation, Actions> tuple in m_toTest)
            {
                var address = tuple.Item1.Address;
                // The mask is passed to both managers; the address decides which managers Stop and
                // Invert touch.
                var mask = tuple.Item1.IPv4Mask;

                switch (tuple.Item2)
                {
                    case Actions.Start:
                        AutoTestLogger.GetInstance().AddLog(String.Format("Starting managers for ip address {0}", address), LogMessageType.INFO);
                        m_failure |= !addLinkManagers(comManager, address, mask);
                        break;
                    case Actions.Stop:
                        AutoTestLogger.GetInstance().AddLog(String.Format("Stopping managers for ip address {0}", address), LogMessageType.INFO);
                        m_failure |= !removeLinkManagers(comManager, address);
                        break;
                    case Actions.Restart:
                        AutoTestLogger.GetInstance().AddLog(String.Format("Restarting managers for ip address {0}", address), LogMessageType.INFO);
                        // For Restart only the add result counts, so an address with no managers
                        // still restarts successfully.
                        removeLinkManagers(comManager, address);
                        m_failure |= !addLinkManagers(comManager, address, mask);
                        break;
                    case Actions.Invert:
                        AutoTestLogger.GetInstance().AddLog(String.Format("Invert managers state for ip address {0}", address), LogMessageType.INFO);
                        // Invert adds when no ethernet manager holds the address and removes
                        // otherwise, so running it twice returns to the starting state.
                        if (comManager.LinkManagers.Values.OfType<IEthernetLinkManager>().Any(x => Equals(x.LocalEndPoint.Address, address)))
                        {
                            m_failure |= !removeLinkManagers(comManager, address);
                        }
                        else
                        {
                            m_failure |= !addLinkManagers(comManager, address, mask);
                        }

                        break;
                    default:
                        // Reached only by an Actions value outside the four named members.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public override bool ValidateTest(Host host)
        {
            return !m_failure;
        }

        public enum Actions
        {
            Start,
            Stop,
            Restart,
            Invert
        }

        /// <summary>
        /// One JSON entry selecting interfaces; blank fields do not filter.
        /// </summary>
        public class NetworkInterfaceConfig
        {
            public string Id { get; set; }
            public string Description { get; set; }
            public string Name { get; set; }
            public string Ip { get; set; }
            public Actions Action { get; set; }

            /// <summary>
            /// Used in the invalid Ip log message; Action is not included.
            /// </summary>
            public override string ToString()
            {
                return String.Format("Id: {0}, Name: {1}, Description: {2}, Ip: {3}", Id, Name, Description, Ip);
            }
        }
    }
}

namespace Armonia.UI.ViewModels.Options
{
    #region Using Directives

    using System.Collections.Generic;
    using System.IO.Ports;
    using System.Linq;
    using Armonia.Model;
    using Caliburn.Micro;
    using GarsalinSDK.Network;

    #endregion Using Directives

    /// <summary>
    /// Option item of the communication (network) settings: which of the interfaces that the host
    /// opens links on are active, and which carry Dante. The host opens its links at start-up, so
    /// a change applies at the next start.
    /// </summary>
    public class CommunicationItem : OptionItem
    {
        #region Fields

        private List<CommunicationInterfaceOption> m_interfaces = new List<CommunicationInterfaceOption>();

        #endregion

        /// <summary>The network interfaces that are up, then the serial ports.</summary>
        public List<CommunicationInterfaceOption> Interfaces
        {
            get => m_interfaces;
            private set { m_interfaces = value; NotifyOfPropertyChange(() => Interfaces); }
        }

        public override void ReadOption()
        {
            var host = IoC.Get<Host>();
            var saved = host.ActiveNetworkInterfaces;
            var dante = host.DanteNetworksIds ?? new List<string>();

            // As the host opens its links: a network interface is active unless it is saved as
            // inactive, a serial port only when it is saved as active.
            Interfaces = CommunicationManager.GetAvailableNetworkInterfaces()
                .Select(x => new CommunicationInterfaceOption(x.Id, x.Name, saved == null || !saved.Any(n => n.InterfaceId == x.Id && !n.Active), dante.Contains(x.Id)))
                .Concat(SerialPort.GetPortNames().Select(x => new CommunicationInterfaceOption(x, x, saved != null && saved.Any(n => n.InterfaceId == x && n.Active), false)))
                .ToList();
        }

        public override void WriteOption()
        {
            var host = IoC.Get<Host>();
            host.ActiveNetworkInterfaces = Interfaces.Select(x => new NetworkSettings { InterfaceId = x.Id, Active = x.Active }).ToList();
            host.DanteNetworksIds = Interfaces.Where(x => x.IsDante).Select(x => x.Id).ToList();
        }
    }
}

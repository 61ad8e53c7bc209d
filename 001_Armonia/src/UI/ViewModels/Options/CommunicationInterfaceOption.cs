namespace Armonia.UI.ViewModels.Options
{
    /// <summary>
    /// A network interface or serial port of the communication options: whether the host opens
    /// links on it, and whether it carries Dante.
    /// </summary>
    public class CommunicationInterfaceOption
    {
        public CommunicationInterfaceOption(string id, string name, bool active, bool isDante)
        {
            Id = id;
            Name = name;
            Active = active;
            IsDante = isDante;
        }

        public string Id { get; }

        public string Name { get; }

        public bool Active { get; set; }

        public bool IsDante { get; set; }
    }
}

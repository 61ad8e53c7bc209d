// Stand-in for the vendor SDK's entity that can be linked to a device.
using GarsalinSDK.Entities;

namespace GarsalinSDK.Audio.Entities.Interfaces
{
    /// <summary>An entity that can be linked to a device on the network.</summary>
    public interface IRemoteableEntity : IEntity
    {
        new string Name { get; set; }
        bool IsLinked { get; }
        bool IsLinkActive { get; }
        string LinkId { get; }
        string Serial { get; }
        void PauseCommunicationLink();
        void ResumeCommunicationLink(bool forceRead, bool resetDesynchronization);
    }
}

// Stand-in for the vendor SDK's provider of the system working mode.
using System.Threading.Tasks;
using GarsalinSDK.Audio.Entities.Enums;

namespace GarsalinSDK.Audio.Entities.Interfaces
{
    /// <summary>Holds the working mode of the system and changes it.</summary>
    public interface IProvideSystemMode
    {
        SystemMode SystemMode { get; }
        bool SyncOnStartup { get; set; }
        Task<bool> TrySetSystemMode(SystemMode mode);
    }
}

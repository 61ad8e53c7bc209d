// Stand-in for the vendor SDK's log of the automatic tests.
using GarsalinSDK.Diagnostics.Logging;

namespace GarsalinSDK.Audio.Entities.AutoTests
{
    /// <summary>Where automatic tests write their log.</summary>
    public interface IAutoTestLogger
    {
        bool IsVerbose { get; set; }
        string LogPath { get; }
        void AddLog(string message, LogMessageType type = LogMessageType.Information);
    }
}

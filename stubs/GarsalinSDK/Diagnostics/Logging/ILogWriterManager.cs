// Stand-in for the vendor SDK's log writer manager contract.
namespace GarsalinSDK.Diagnostics.Logging
{
    /// <summary>Hands log messages to the registered writers.</summary>
    public interface ILogWriterManager
    {
        /// <summary>Writes out what the writers hold.</summary>
        void Flush();
    }
}

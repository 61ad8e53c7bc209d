// Stand-in for the vendor SDK's log writer manager contract.
namespace GarsalinSDK.Diagnostics.Logging
{
    /// <summary>Hands log messages to the registered writers.</summary>
    public interface ILogWriterManager
    {
    }
}

namespace Armonia.Model
{
    /// <summary>
    /// The auto-save settings of the application host, read by the audio system management service.
    /// </summary>
    public interface IAutoSaveHost
    {
        /// <summary>
        /// Gets the folder the automatic saves are written to.
        /// </summary>
        string AutoSavesDirectory { get; }

        /// <summary>
        /// Gets the number of automatic saves kept per project; zero or less keeps them all.
        /// </summary>
        int AutoSavesMaxFiles { get; }

        /// <summary>
        /// Gets the time between two automatic saves, in minutes.
        /// </summary>
        int AutoSavesDelay { get; }
    }
}

namespace Armonia.Common.Services
{
    /// <summary>
    /// Gives the options of the measurement logging: whether it is active, where the measures are
    /// written and how often they are sampled.
    /// </summary>
    public interface IMeasurementsOptionsProvider
    {
        /// <summary>
        /// Gets or sets a value indicating whether the measurements are logged.
        /// </summary>
        bool IsMeasurementLoggingActive { get; set; }

        /// <summary>
        /// Gets the folder the measures of the current day are written to.
        /// </summary>
        string MeasurementDirectory { get; }

        /// <summary>
        /// Gets or sets the sampling time of the logged measurements.
        /// </summary>
        int MeasurementLoggingSamplingTime { get; set; }

        /// <summary>
        /// Gets the size above which a measures file is compressed.
        /// </summary>
        int MeasuresCompressionThreshold { get; }
    }
}

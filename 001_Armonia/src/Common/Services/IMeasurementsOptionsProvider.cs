namespace Armonia.Common.Services
{
    /// <summary>
    /// Gives the options of the measurement logging: whether it is active, where the measures are
    /// written and how often they are sampled.
    /// </summary>
    public interface IMeasurementsOptionsProvider
    {
    }
}

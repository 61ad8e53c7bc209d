// Stand-in for the vendor SDK's entity model that reminds the user of something on exit.

namespace GarsalinSDK.Audio.Windows.Interfaces
{
    /// <summary>An entity model with a reminder shown when the application closes.</summary>
    public interface IProvideExitReminder
    {
        string ModelReminder { get; }
    }
}

// Stand-in for the vendor SDK's log of the automatic tests.
namespace GarsalinSDK.Audio.Entities.AutoTests
{
    /// <summary>Where automatic tests write their log.</summary>
    public interface IAutoTestLogger
    {
    }
}

// Stand-in for the vendor SDK's contracts of the application host (exported to the composition; no member is called through them).
namespace GarsalinSDK.Interfaces
{
    public interface IHostUserInfo
    {
    }

    public interface IProvidePresetsDirectory
    {
    }

    public interface IProvideSpeakerMateSettings
    {
    }

    /// <summary>How the speaker checks refresh their readings.</summary>
    public enum SpeakerMateRefreshMode
    {
    }
}

// Stand-in for the vendor SDK's release channels.
namespace GarsalinSDK.Versioning
{
    public enum VersionType
    {
        Release,
        RC,
    }
}

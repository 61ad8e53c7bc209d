// Stand-in for the vendor SDK's release channels and product builds.
namespace GarsalinSDK.Versioning
{
    public enum VersionType
    {
        Release,
        RC,
        Official,
        ReleaseCandidate,
        PreVersion,
        PublicBeta,
        ArmoniaPlus,
        CeramicSpeakers,
    }
}

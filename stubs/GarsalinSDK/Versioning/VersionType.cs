// Stand-in for the vendor SDK's release channels and product builds.
namespace GarsalinSDK.Versioning
{
    public enum VersionType
    {
        Official,
        Release = Official,
        ReleaseCandidate,
        RC = ReleaseCandidate,
        PreVersion,
        PublicBeta,
        ArmoniaPlus,
        CeramicSpeakers,
    }
}

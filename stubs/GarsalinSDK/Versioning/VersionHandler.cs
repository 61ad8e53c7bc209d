// Stand-in for the vendor SDK's version handler.
namespace GarsalinSDK.Versioning
{
    public static class VersionHandler
    {
        /// <summary>
        /// The release channel this process runs on.
        /// </summary>
        public static VersionType Type { get; set; }
    }
}

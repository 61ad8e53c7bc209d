// Stand-in for the vendor's cloud platform web client: only the choice of service end is kept; nothing is called.
namespace GarsalinSDK.WebSDK.CloudProjects
{
    public class CloudPlatformClient
    {
        public enum Api
        {
            Production,
            Staging,
        }

        public static CloudPlatformClient Instance { get; } = new CloudPlatformClient();

        public Api CurrentApi { get; set; } = Api.Production;
    }
}

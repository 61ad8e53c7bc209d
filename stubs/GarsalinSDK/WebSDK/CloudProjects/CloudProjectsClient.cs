// Stand-in for the vendor's cloud projects web client: only the choice of service end is kept; nothing is called.
namespace GarsalinSDK.WebSDK.CloudProjects
{
    public class CloudProjectsClient
    {
        public enum Api
        {
            Production,
            Staging,
        }

        public static CloudProjectsClient Istance { get; } = new CloudProjectsClient();

        public Api CurrentApi { get; set; } = Api.Production;
    }
}

// Stand-in for the maps web client: takes the key and keeps nothing; no map service is called.
namespace GarsalinSDK.WebSDK
{
    public class GoogleMapsApiClient
    {
        public static GoogleMapsApiClient Instance { get; } = new GoogleMapsApiClient();

        public void SetApiKey(string apiKey)
        {
        }
    }
}

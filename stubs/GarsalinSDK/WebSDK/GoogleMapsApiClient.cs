// Stand-in for the maps web client: keeps the key it is given; no map service is called.
namespace GarsalinSDK.WebSDK
{
    public class GoogleMapsApiClient
    {
        public static GoogleMapsApiClient Instance { get; } = new GoogleMapsApiClient();

        public string ApiKey { get; private set; }

        public void SetApiKey(string apiKey)
        {
            ApiKey = apiKey;
        }
    }
}

// Stand-in for the vendor's event e-mail web service client: no service is reached, nothing is sent.
using System.Threading.Tasks;
using GarsalinSDK.WebSDK.EventsManager.Models.Requests;

namespace GarsalinSDK.WebSDK.EventsManager
{
    public class EventsClient
    {
        public static EventsClient Istance { get; } = new EventsClient();

        /// <summary>
        /// Always false: the request is not sent.
        /// </summary>
        public Task<bool> Notify(EventsNotifyRequest request) => Task.FromResult(false);
    }
}

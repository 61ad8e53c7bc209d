// Stand-in for the vendor SDK's empty reply.
using GarsalinSDK.Services.Interfaces;

namespace GarsalinSDK.Services.Messages
{
    /// <summary>
    /// A reply that carries nothing.
    /// </summary>
    public class EmptyServiceMessage : IServiceMessage
    {
        public const string TAG = "EMPTY";

        public string MessageTag => TAG;
    }
}

using GarsalinSDK.Services.Enums;
using GarsalinSDK.Services.Interfaces;

namespace SollaZaCommon.Communication.Event.Server
{
    /// <summary>
    /// Published by the service on each cycle: whether its server is running.
    /// </summary>
    public class ServerStatus : IServiceMessage
    {
        public string MessageTag => MessageTags.ServerStatus;

        public EnableStatus Param { get; set; }
    }
}

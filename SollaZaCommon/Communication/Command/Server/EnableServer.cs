using GarsalinSDK.Services.Enums;
using GarsalinSDK.Services.Interfaces;

namespace SollaZaCommon.Communication.Command.Server
{
    /// <summary>
    /// Asks the service to start (Enabled) or stop (Disabled) its server; with no parameter nothing changes.
    /// </summary>
    public class EnableServer : IServiceMessage
    {
        public string MessageTag => MessageTags.EnableServer;

        public EnableStatus? Param { get; set; }
    }
}

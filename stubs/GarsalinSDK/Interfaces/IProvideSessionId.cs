// Stand-in for the vendor SDK's contract of a session id provider.
using System;

namespace GarsalinSDK.Interfaces
{
    public interface IProvideSessionId
    {
        Guid SessionId { get; }
    }
}

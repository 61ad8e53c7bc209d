// Stand-in for the vendor SDK's service message contract.
namespace GarsalinSDK.Services.Interfaces
{
    /// <summary>
    /// A message sent between a service and its clients. It carries its own tag, which routes it
    /// to the handler registered for that tag on the other side.
    /// </summary>
    public interface IServiceMessage
    {
        string MessageTag { get; }
    }
}

// Stand-in for the vendor SDK's notification center contract.
namespace GarsalinSDK.Entities
{
    /// <summary>A notification provider that keeps the notifications it showed.</summary>
    public interface INotificationCenter : INotificationProvider
    {
    }
}

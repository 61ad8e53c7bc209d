// Stand-in for the vendor SDK's contract of a plugin told of sign-ins.
namespace GarsalinSDK.WebSDK.OAuth.Interfaces
{
    public interface INotifyUserLogin
    {
        void OnLoginOccurred();
    }
}

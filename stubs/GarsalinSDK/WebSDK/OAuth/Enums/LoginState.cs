// Stand-in for the vendor SDK's sign-in states (their namespace is imported by the program; no value is used).
namespace GarsalinSDK.WebSDK.OAuth.Enums
{
    public enum LoginState
    {
    }
}

// Stand-in for the vendor SDK's enable state.
namespace GarsalinSDK.Services.Enums
{
    public enum EnableStatus
    {
        Disabled,
        Enabled,
    }
}

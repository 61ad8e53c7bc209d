// Stand-in for the vendor SDK's adapters (its namespace is imported by the program; no member is used).
namespace GarsalinSDK.Adapters
{
    public static class AdapterHelpers
    {
    }
}

// Stand-in for the vendor SDK's base implementations (its namespace is imported by the program; no member is used).
namespace GarsalinSDK.BaseImplementations
{
    public static class BaseImplementationHelpers
    {
    }
}

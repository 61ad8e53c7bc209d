// Stand-in for the vendor SDK's exception helpers (its namespace is imported by the program; no member is used).
namespace GarsalinSDK.Exceptions
{
    public static class ExceptionHelpers
    {
    }
}

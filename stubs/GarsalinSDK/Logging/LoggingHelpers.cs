// Stand-in for the vendor SDK's logging helpers (its namespace is imported by the program; no member is used).
namespace GarsalinSDK.Logging
{
    public static class LoggingHelpers
    {
    }
}

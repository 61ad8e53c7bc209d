// Stand-in for the vendor SDK's workstation converters (its namespace is imported by the program; no member is used).
namespace GarsalinSDK.Workstation.Converters
{
    public static class WorkstationConverters
    {
    }
}

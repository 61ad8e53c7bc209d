// Stand-in for the vendor SDK's thread statuses (its namespace is imported by the program; no member is used).
namespace GarsalinSDK.Threading.Statuses
{
    public static class ThreadStatuses
    {
    }
}

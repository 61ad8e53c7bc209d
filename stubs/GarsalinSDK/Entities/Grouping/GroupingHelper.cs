// Stand-in for the vendor SDK's entity grouping helpers (its namespace is imported by the program; no member is used).
namespace GarsalinSDK.Entities.Grouping
{
    public static class GroupingHelper
    {
    }
}

// Stand-in for the vendor SDK's entity file helpers (its namespace is imported by the program; no member is used).
namespace GarsalinSDK.Entities.IO
{
    public static class EntityFiles
    {
    }
}

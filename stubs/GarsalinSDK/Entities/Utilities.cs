// Stand-in for the vendor SDK's entity id helpers.
namespace GarsalinSDK.Entities
{
    public static class Utilities
    {
        /// <summary>
        /// The role a device plays within a multi-device entity, read from its unique id; the ids of this
        /// stand-in carry none, so null.
        /// </summary>
        public static string GetRoleInfo(this string uniqueId) => null;
    }
}

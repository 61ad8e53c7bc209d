// Stand-in for the vendor SDK's status registry helpers.
namespace GarsalinSDK.Entities.Extensions
{
    public static class StatusRegistryExtensions
    {
        /// <summary>
        /// The value named <paramref name="key"/> as <typeparamref name="T"/>, or the default with false.
        /// </summary>
        public static bool TryGetValue<T>(this StatusRegistry registry, string key, out T value)
        {
            value = default;
            return registry.TryGetValue(key, ref value);
        }
    }
}

// Stand-in for the vendor SDK's short-circuit sequence helpers.
using System.Collections.Generic;

namespace GarsalinSDK.Collections.LinqOverrides
{
    public static class EnumerableOverrides
    {
        /// <summary>
        /// True as soon as more than <paramref name="count"/> items are seen.
        /// </summary>
        public static bool CountGreaterThan<T>(this IEnumerable<T> items, int count)
        {
            foreach (T _ in items)
            {
                if (--count < 0)
                    return true;
            }
            return false;
        }
    }
}

// Stand-in for the vendor SDK's string extension helpers.
using System;
using System.Globalization;
using System.Linq;

namespace GarsalinSDK.Extensions
{
    public static class StringExtensions
    {
        public static bool EqualsAny(this string value, StringComparison comparison, params string[] candidates)
        {
            return candidates.Any(x => string.Equals(value, x, comparison));
        }

        public static bool StartsWithAny(this string value, StringComparison comparison, params string[] prefixes)
        {
            return value != null && prefixes.Any(x => value.StartsWith(x, comparison));
        }

        public static string FormatInvariant(this string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}

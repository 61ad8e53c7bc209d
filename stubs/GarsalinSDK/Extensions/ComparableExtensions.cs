// Stand-in for the vendor SDK's comparison extension helpers.
using System;

namespace GarsalinSDK.Extensions
{
    public static class ComparableExtensions
    {
        /// <summary>
        /// <paramref name="value"/>, raised to <paramref name="min"/> when below it.
        /// </summary>
        public static T ClampMin<T>(this T value, T min) where T : IComparable<T>
        {
            return value.CompareTo(min) < 0 ? min : value;
        }
    }
}

// Stand-in for the vendor SDK's argument checks.
using System;

namespace GarsalinSDK.Diagnostics
{
    public static class Argument
    {
        /// <summary>
        /// Throws <see cref="ArgumentNullException"/> when <paramref name="value"/> is null.
        /// </summary>
        public static void NotNull(object value, string name)
        {
            if (value == null)
                throw new ArgumentNullException(name);
        }
    }
}

// Stand-in for the vendor SDK's object extension helpers.
using System;

namespace GarsalinSDK.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Disposes <paramref name="value"/> when it is disposable.
        /// </summary>
        public static void DisposeIfPossible(this object value)
        {
            (value as IDisposable)?.Dispose();
        }
    }
}

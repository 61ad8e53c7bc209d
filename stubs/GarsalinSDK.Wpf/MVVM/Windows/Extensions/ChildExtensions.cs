// Stand-in for the vendor SDK's view-model hierarchy extensions.
using System.Collections.Generic;
using Caliburn.Micro;

namespace GarsalinSDK.MVVM.Windows.Extensions
{
    /// <summary>Walks up the parents of view models.</summary>
    public static class ChildExtensions
    {
        /// <summary>The parents of type <typeparamref name="T" />, nearest first.</summary>
        public static IEnumerable<T> FindUp<T>(this IChild child)
        {
            for (var parent = child.Parent; parent != null; parent = (parent as IChild)?.Parent)
            {
                if (parent is T match)
                    yield return match;
            }
        }
    }
}

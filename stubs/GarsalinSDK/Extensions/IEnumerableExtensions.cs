// Stand-in for the vendor SDK's sequence extension helpers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GarsalinSDK.Extensions
{
    public static class IEnumerableExtensions
    {
        /// <summary>
        /// Gives true and a result for an item that is kept, false for one that is left out.
        /// </summary>
        public delegate bool WhereSelector<in TSource, TResult>(TSource source, out TResult result);

        public static IEnumerable<TResult> SelectWhere<TSource, TResult>(this IEnumerable<TSource> items, WhereSelector<TSource, TResult> selector)
        {
            foreach (TSource item in items)
            {
                if (selector(item, out TResult result))
                    yield return result;
            }
        }

        /// <summary>
        /// The position of the first item matching <paramref name="predicate"/>, or -1.
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            int index = 0;
            foreach (T item in items)
            {
                if (predicate(item))
                    return index;
                index++;
            }
            return -1;
        }

        public static void RemoveRange<T>(this ICollection<T> items, IEnumerable<T> toRemove)
        {
            foreach (T item in toRemove.ToList())
                items.Remove(item);
        }

        public static List<T> AsList<T>(this IEnumerable<T> items) => items as List<T> ?? items.ToList();

        /// <summary>
        /// A list holding <paramref name="item"/>, or an empty one when it is null.
        /// </summary>
        public static List<T> AsList<T>(this T item) => item == null ? new List<T>() : new List<T> { item };

        /// <summary>
        /// The items sorted by <paramref name="comparer"/>, smallest first when <paramref name="ascending"/> is set.
        /// </summary>
        public static List<T> ToSortedList<T>(this IEnumerable<T> items, IComparer<T> comparer, bool ascending)
        {
            List<T> list = items.ToList();
            list.Sort(comparer);
            if (!ascending)
                list.Reverse();
            return list;
        }

        /// <summary>
        /// The items written with <paramref name="format"/> (ToString when null), joined by
        /// <paramref name="separator"/> between <paramref name="prefix"/> and <paramref name="suffix"/>.
        /// </summary>
        public static string ToSequenceString<T>(this IEnumerable<T> items, string prefix, string suffix, string separator, Func<T, string> format = null)
        {
            return prefix + string.Join(separator, items.Select(x => format != null ? format(x) : x?.ToString())) + suffix;
        }

        public static string ToSequenceString<T>(this IEnumerable<T> items, string separator)
        {
            return items.ToSequenceString(string.Empty, string.Empty, separator);
        }

        /// <summary>
        /// The items of type <typeparamref name="TFilter"/> that match <paramref name="predicate"/>.
        /// </summary>
        public static IEnumerable<TSource> WhereOfType<TSource, TFilter>(this IEnumerable<TSource> items, Func<TFilter, bool> predicate)
        {
            return items.Where(x => x is TFilter filter && predicate(filter));
        }

        public static TResult[] ToArray<TResult>(this IEnumerable items)
        {
            return items.Cast<TResult>().ToArray();
        }

        public static T RandomOrDefault<T>(this IEnumerable<T> items)
        {
            IList<T> list = items as IList<T> ?? items.ToList();
            return list.Count == 0 ? default : list[Random.Shared.Next(list.Count)];
        }

        /// <summary>
        /// Runs <paramref name="selector"/> on every item at once and gives the results in item order.
        /// </summary>
        public static Task<TResult[]> SelectAsync<T, TResult>(this IEnumerable<T> items, Func<T, Task<TResult>> selector)
        {
            return Task.WhenAll(items.Select(selector));
        }

        public static Task<TResult[]> SelectAsync<T, TResult>(this IEnumerable<T> items, Func<T, int, Task<TResult>> selector)
        {
            return Task.WhenAll(items.Select(selector));
        }
    }
}

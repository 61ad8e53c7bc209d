// Stand-in for the vendor SDK's visual tree helpers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace GarsalinSDK.Windows
{
    /// <summary>Searches the visual tree.</summary>
    public static class VisualTreeHelper
    {
        /// <summary>Every descendant of type <typeparamref name="T" /> (that matches the predicate), depth first.</summary>
        public static IEnumerable<T> FindChildren<T>(this DependencyObject parent, Func<T, bool> predicate = null) where T : DependencyObject
        {
            if (parent == null)
                yield break;
            var count = parent is Visual ? System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent) : 0;
            for (var i = 0; i < count; i++)
            {
                var child = System.Windows.Media.VisualTreeHelper.GetChild(parent, i);
                if (child is T match && (predicate == null || predicate(match)))
                    yield return match;
                foreach (var descendant in FindChildren(child, predicate))
                    yield return descendant;
            }
        }

        /// <summary>The nearest ancestor of type <typeparamref name="T" />, or null.</summary>
        public static T FindParent<T>(this DependencyObject element) where T : DependencyObject
        {
            var parent = (element is Visual ? System.Windows.Media.VisualTreeHelper.GetParent(element) : null) ?? LogicalTreeHelper.GetParent(element);
            return parent == null ? null : FindUp<T>(parent, null).FirstOrDefault();
        }

        /// <summary>The element itself and its ancestors of type <typeparamref name="T" /> (that match the predicate), nearest first.</summary>
        public static IEnumerable<T> FindUp<T>(this DependencyObject element, Func<T, bool> predicate) where T : DependencyObject
        {
            for (var current = element; current != null; current = (current is Visual ? System.Windows.Media.VisualTreeHelper.GetParent(current) : null) ?? LogicalTreeHelper.GetParent(current))
            {
                if (current is T match && (predicate == null || predicate(match)))
                    yield return match;
            }
        }
    }
}

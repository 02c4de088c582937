// Replacement for the framework's visual-tree helpers (WelmeLio.Core.WPFGUI.Extensions); called members only.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace WelmeLio.Core.WPFGUI.Extensions
{
    /// <summary>Finds an element's nearest visual parent, or its visual children, of a given type.</summary>
    public static class VisualTreeExtensions
    {
        /// <summary>The nearest parent of type T (the element itself excluded); null when none.</summary>
        public static T FindVisualParent<T>(this DependencyObject element) where T : DependencyObject
        {
            for (var parent = Parent(element); parent != null; parent = Parent(parent))
            {
                if (parent is T found)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>The first descendant of type T, depth first; null when none.</summary>
        public static T FindVisualChild<T>(this DependencyObject element) where T : DependencyObject
        {
            foreach (var child in FindVisualChildren<T>(element))
            {
                return child;
            }
            return null;
        }

        /// <summary>Every descendant of type T (that matches the predicate, when one is given), depth first.</summary>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject element, Func<T, bool> predicate = null) where T : DependencyObject
        {
            if (element == null)
            {
                yield break;
            }

            int count = VisualTreeHelper.GetChildrenCount(element);
            for (int index = 0; index < count; index++)
            {
                var child = VisualTreeHelper.GetChild(element, index);
                if (child is T found && (predicate == null || predicate(found)))
                {
                    yield return found;
                }
                foreach (var descendant in FindVisualChildren(child, predicate))
                {
                    yield return descendant;
                }
            }
        }

        private static DependencyObject Parent(DependencyObject element)
        {
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
            {
                return VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element);
            }
            return element == null ? null : LogicalTreeHelper.GetParent(element);
        }
    }
}

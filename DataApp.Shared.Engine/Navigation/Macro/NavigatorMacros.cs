using System;
using DataApp.Shared.Engine.Navigation.Interface;

namespace DataApp.Shared.Engine.Navigation.Macro
{
    /// <summary>
    /// Follows a navigation path ("/" between the names) from a root node.
    /// </summary>
    public static class NavigatorMacros
    {
        /// <summary>
        /// Navigates through each name of the path in turn. Returns false as soon as a name has no
        /// node, or when the path is empty.
        /// </summary>
        public static bool ShowPath(INavigateNode root, string path)
        {
            string[] names = SplitPath(path);
            if (root == null || names.Length == 0)
            {
                return false;
            }

            INavigateNode node = root;
            for (int index = 0; index < names.Length && node != null; index++)
            {
                node = node.Navigate(names[index], index == names.Length - 1);
            }

            return node != null;
        }

        /// <summary>
        /// True when every name of the path but the last leads to a node, looked up without
        /// navigating (a leaf, such as a panel, is shown by Navigate and has no node to peek).
        /// </summary>
        public static bool CanShowPath(INavigateNode root, string path)
        {
            string[] names = SplitPath(path);
            if (root == null || names.Length == 0)
            {
                return false;
            }

            INavigateNode node = root;
            for (int index = 0; index < names.Length - 1 && node != null; index++)
            {
                node = node.Peek(names[index]);
            }

            return node != null;
        }

        private static string[] SplitPath(string path)
        {
            return (path ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}

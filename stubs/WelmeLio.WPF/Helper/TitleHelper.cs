// Replacement for the framework's window title builder (WelmeLio.ApplicationCore.WPF.Helper); called members only.
using System;
using System.Linq;

namespace WelmeLio.ApplicationCore.WPF.Helper
{
    /// <summary>
    /// Builds window and document titles: the parts that are not empty joined by " - ", with "*"
    /// after the part that has unsaved changes.
    /// </summary>
    public static class TitleHelper
    {
        public static string MakeApplicationTitle(string applicationName, string text, string instance, bool changed)
        {
            return Join(applicationName, Mark(text, changed), instance);
        }

        public static string MakeApplicationTitle(string applicationName, string text, bool changed)
        {
            return Join(applicationName, Mark(text, changed));
        }

        public static string MakeFileTitle(string fileKind, string fileName, bool changed)
        {
            return Join(Mark(fileName, changed), fileKind);
        }

        /// <summary>The title of a tool window: its text, marked when it has unsaved changes (unknown: unmarked).</summary>
        public static string MakeWindowTitle(string text, bool? changed = false)
        {
            return Mark(text, changed == true);
        }

        private static string Mark(string text, bool changed)
        {
            return changed && !String.IsNullOrEmpty(text) ? text + "*" : text;
        }

        private static string Join(params string[] parts)
        {
            return String.Join(" - ", parts.Where(p => !String.IsNullOrEmpty(p)));
        }
    }
}

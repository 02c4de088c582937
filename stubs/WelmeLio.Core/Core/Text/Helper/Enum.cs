// Replacement for the framework's typed enum helper (WelmeLio.Core.Text.Helper); called members only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace WelmeLio.Core.Text.Helper
{
    /// <summary>T is an enum, or a nullable enum (whose lists can begin with an entry for "no value").</summary>
    public static class Enum<T>
    {
        /// <summary>Each value once (a value with several names is not repeated).</summary>
        public static IEnumerable<T> GetValues()
        {
            return System.Enum.GetValues(Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T)).Cast<T>().Distinct();
        }

        /// <summary>
        /// The values (those the filter keeps) as drop-down entries, each shown by its Description
        /// attribute, else by its name.
        /// </summary>
        public static IEnumerable<ListEntry<T>> GetDisplayList(Func<T, bool> filter = null)
        {
            return GetValues().Where(value => filter == null || filter(value))
                              .Select(value => new ListEntry<T>(Display(value), value))
                              .ToList();
        }

        /// <summary>Every value as a drop-down entry, after a first entry (shown by the caption) for no value.</summary>
        public static IEnumerable<ListEntry<T>> GetDisplayList(string nullCaption)
        {
            return new[] { new ListEntry<T>(nullCaption, default) }.Concat(GetDisplayList()).ToList();
        }

        private static string Display(T value)
        {
            var field = (Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T)).GetField(value.ToString());
            var description = field?.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();
            return description?.Description ?? value.ToString();
        }
    }
}

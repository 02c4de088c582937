// Replacement for the framework's typed enum helper (WelmeLio.Core.Text.Helper); called members only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace WelmeLio.Core.Text.Helper
{
    public static class Enum<T> where T : struct, System.Enum
    {
        public static IEnumerable<T> GetValues()
        {
            return System.Enum.GetValues(typeof(T)).Cast<T>();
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

        private static string Display(T value)
        {
            var field = typeof(T).GetField(value.ToString());
            var description = field?.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();
            return description?.Description ?? value.ToString();
        }
    }
}

// Replacement for the framework's typed enum helper (WelmeLio.Core.Text.Helper); called members only.
using System.Collections.Generic;
using System.Linq;

namespace WelmeLio.Core.Text.Helper
{
    public static class Enum<T> where T : struct, System.Enum
    {
        public static IEnumerable<T> GetValues()
        {
            return System.Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}

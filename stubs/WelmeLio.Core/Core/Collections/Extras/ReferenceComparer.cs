// Replacement for the framework's reference-identity comparer (WelmeLio.Core.Collections.Extras); called members only.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace WelmeLio.Core.Collections.Extras
{
    /// <summary>Compares objects by identity, whatever their own Equals says.</summary>
    public sealed class ReferenceComparer<T> : IEqualityComparer<T> where T : class
    {
        public static ReferenceComparer<T> Default { get; } = new ReferenceComparer<T>();

        public bool Equals(T x, T y)
        {
            return ReferenceEquals(x, y);
        }

        public int GetHashCode(T obj)
        {
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}

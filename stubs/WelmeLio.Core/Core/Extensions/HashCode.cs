// Replacement for the framework's hash-combining extensions (WelmeLio.Core.Extensions); called members only.
namespace WelmeLio.Core.Extensions
{
    /// <summary>
    /// Folds further values into a hash code, e.g. base.GetHashCode().HashObject(name).HashValue(kind).
    /// </summary>
    public static class HashCode
    {
        public static int HashObject(this int hash, object value)
        {
            unchecked
            {
                return hash * 31 + (value == null ? 0 : value.GetHashCode());
            }
        }

        public static int HashObject(this int hash, System.Collections.IEqualityComparer comparer, object value)
        {
            unchecked
            {
                return hash * 31 + (value == null ? 0 : comparer.GetHashCode(value));
            }
        }

        public static int HashValue<T>(this int hash, T value) where T : struct
        {
            unchecked
            {
                return hash * 31 + value.GetHashCode();
            }
        }
    }
}

// Replacement for the framework's hash-combining helper (WelmeLio.Core.Extensions); called members only.
namespace WelmeLio.Core.Extensions
{
    /// <summary>
    /// Folds values into a running hash code, e.g. 17.HashObject(a).HashObject(b); a null value
    /// counts as 0.
    /// </summary>
    public static class HashCode
    {
        public static int HashObject(this int hash, object value)
        {
            unchecked
            {
                return hash * 31 + (value?.GetHashCode() ?? 0);
            }
        }
    }
}

// Replacement for the framework's do-nothing extension (WelmeLio.Core.Collections.Interfaces); called members only.
namespace WelmeLio.Core.Collections.Interfaces
{
    public static class NoOpExtensions
    {
        /// <summary>Does nothing: the body of a setter that discards what it is given.</summary>
        public static void NoOp<T>(this T value)
        {
        }
    }
}

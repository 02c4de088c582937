// Replacement for the framework's drop-down entry (WelmeLio.Core.Text.Helper); called members only.
namespace WelmeLio.Core.Text.Helper
{
    /// <summary>One choice of a drop-down list: the text shown and the value it stands for.</summary>
    public class ListEntry<T>
    {
        /// <summary>The value's own text is shown.</summary>
        public ListEntry(T value)
            : this(value?.ToString() ?? string.Empty, value)
        {
        }

        public ListEntry(string display, T value)
        {
            Display = display;
            Value = value;
        }

        public string Display { get; }

        public T Value { get; }

        public override string ToString()
        {
            return Display;
        }
    }
}

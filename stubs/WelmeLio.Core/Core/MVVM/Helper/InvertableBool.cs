// Replacement for the framework's bindable boolean (WelmeLio.Core.MVVM.Helper); called members only.
namespace WelmeLio.Core.MVVM.Helper
{
    /// <summary>
    /// A boolean that a view can bind either way round: Value, or Inverted for its opposite.
    /// Converts to and from bool.
    /// </summary>
    public readonly struct InvertableBool
    {
        public InvertableBool(bool value)
        {
            Value = value;
        }

        public bool Value { get; }

        public bool Inverted => !Value;

        public static implicit operator bool(InvertableBool value) => value.Value;

        public static implicit operator InvertableBool(bool value) => new InvertableBool(value);

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}

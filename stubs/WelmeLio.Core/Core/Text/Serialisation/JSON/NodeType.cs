// Replacement for the framework's JSON reader node kinds (WelmeLio.Core.Text.Serialisation.JSON); called members only.
namespace WelmeLio.Core.Text.Serialisation.JSON
{
    public enum NodeType
    {
        ObjectStart,
        ObjectEnd,
        ArrayStart,
        ArrayEnd,
        Property,
        Value
    }
}

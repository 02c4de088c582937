// Plain stand-in for the AvalonEdit highlighting definition (ICSharpCode.AvalonEdit.Highlighting); called members only.
namespace ICSharpCode.AvalonEdit.Highlighting
{
    /// <summary>A named syntax highlighting (e.g. "XML", "JavaScript").</summary>
    public interface IHighlightingDefinition
    {
        string Name { get; }
    }

    /// <summary>A highlighting known by its name only (the stand-in editor does not colour text).</summary>
    public class NamedHighlightingDefinition : IHighlightingDefinition
    {
        public NamedHighlightingDefinition(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}

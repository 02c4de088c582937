// Replacement for the framework's markup element kinds (WelmeLio.Core.WEB.Markup.ML.Elements); called members only.
namespace WelmeLio.Core.WEB.Markup.ML.Elements
{
    public enum StructureType
    {
        /// <summary>An opening tag.</summary>
        Open,
        /// <summary>A closed element: its tag pair with the content between them.</summary>
        Object,
        /// <summary>Text outside any tag.</summary>
        Text,
        /// <summary>A comment, declaration or processing instruction.</summary>
        Other
    }
}

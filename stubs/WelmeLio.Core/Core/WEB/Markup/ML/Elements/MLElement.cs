// Replacement for the framework's markup element (WelmeLio.Core.WEB.Markup.ML.Elements); called members only.
namespace WelmeLio.Core.WEB.Markup.ML.Elements
{
    /// <summary>
    /// One piece of markup: a tag or an element with its raw (still encoded) inner content.
    /// </summary>
    public class MLElement
    {
        public StructureType Structure { get; set; }

        public string Name { get; set; }

        public string Content { get; set; }
    }
}

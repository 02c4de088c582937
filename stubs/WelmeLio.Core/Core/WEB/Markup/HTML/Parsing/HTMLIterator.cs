// Replacement for the framework's HTML reader (WelmeLio.Core.WEB.Markup.HTML.Parsing); called members only.
using WelmeLio.Core.WEB.Markup.HTML.Elements;
using WelmeLio.Core.WEB.Markup.ML.Parsing;

namespace WelmeLio.Core.WEB.Markup.HTML.Parsing
{
    /// <summary>
    /// Reads HTML (through HtmlAgilityPack): tag names in lower case, void elements (br, img, ...)
    /// have no content.
    /// </summary>
    public class HTMLIterator : MLIterator<HTMLElement>
    {
        protected override bool IsHTML => true;
    }
}

// Replacement for the framework's XML reader (WelmeLio.Core.WEB.Markup.XML.Parsing); called members only.
using WelmeLio.Core.WEB.Markup.ML.Parsing;
using WelmeLio.Core.WEB.Markup.XML.Elements;

namespace WelmeLio.Core.WEB.Markup.XML.Parsing
{
    /// <summary>
    /// Reads XML (through System.Xml): tag names keep their case, only "/>" closes an empty element.
    /// </summary>
    public class XMLIterator : MLIterator<XMLElement>
    {
        protected override bool IsHTML => false;
    }
}

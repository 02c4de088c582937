// Replacement for the framework's XML element (WelmeLio.Core.WEB.Markup.XML.Elements); called members only.
using WelmeLio.Core.WEB.Markup.ML.Elements;

namespace WelmeLio.Core.WEB.Markup.XML.Elements
{
    public class XMLElement : MLElement
    {
    }
}

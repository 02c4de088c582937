// Replacement for the framework's HTML element (WelmeLio.Core.WEB.Markup.HTML.Elements); called members only.
using WelmeLio.Core.WEB.Markup.ML.Elements;

namespace WelmeLio.Core.WEB.Markup.HTML.Elements
{
    public class HTMLElement : MLElement
    {
    }
}

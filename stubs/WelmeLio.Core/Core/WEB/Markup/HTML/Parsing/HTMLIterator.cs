// Replacement for the framework's HTML reader (WelmeLio.Core.WEB.Markup.HTML.Parsing); called members only.
using System;
using System.Collections.Generic;
using WelmeLio.Core.WEB.Markup.HTML.Elements;
using WelmeLio.Core.WEB.Markup.ML.Parsing;

namespace WelmeLio.Core.WEB.Markup.HTML.Parsing
{
    /// <summary>
    /// Reads HTML: tag names compare without case, void elements (br, img, ...) have no content.
    /// </summary>
    public class HTMLIterator : MLIterator<HTMLElement>
    {
        private static readonly HashSet<string> EmptyTags = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "area", "base", "br", "col", "embed", "hr", "img", "input", "link", "meta", "param", "source", "track", "wbr"
        };

        protected override bool IgnoreCase => true;

        protected override bool IsEmptyTag(string name) => EmptyTags.Contains(name);
    }
}

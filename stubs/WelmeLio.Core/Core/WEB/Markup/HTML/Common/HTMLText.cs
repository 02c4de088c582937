// Replacement for the framework's HTML text helper (WelmeLio.Core.WEB.Markup.HTML.Common); called members only.
using System.Net;

namespace WelmeLio.Core.WEB.Markup.HTML.Common
{
    public static class HTMLText
    {
        public static string HtmlEncode(string text) => WebUtility.HtmlEncode(text);

        public static string HtmlDecode(string text) => WebUtility.HtmlDecode(text);
    }
}

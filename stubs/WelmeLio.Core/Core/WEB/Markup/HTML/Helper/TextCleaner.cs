// Replacement for the framework's markup-to-text cleaner (WelmeLio.Core.WEB.Markup.HTML.Helper); called members only.
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace WelmeLio.Core.WEB.Markup.HTML.Helper
{
    /// <summary>
    /// The readable text of a piece of HTML: tags, scripts and styles removed, entities decoded,
    /// runs of white space made single spaces.
    /// </summary>
    public class TextCleaner
    {
        private static readonly Regex ScriptOrStyle = new Regex(@"<(script|style)\b.*?</\1\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Tag = new Regex(@"<[^>]*>", RegexOptions.Singleline);
        private static readonly Regex Space = new Regex(@"\s+");

        public string CleanText(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return string.Empty;
            }
            string text = ScriptOrStyle.Replace(html, " ");
            text = Tag.Replace(text, " ");
            text = WebUtility.HtmlDecode(text);
            return Space.Replace(text, " ").Trim();
        }
    }
}

// Replacement for the framework's XML text helper (WelmeLio.Core.WEB.Markup.XML.Helper); called members only.
using System.Security;

namespace WelmeLio.Core.WEB.Markup.XML.Helper
{
    public static class XmlSerialization
    {
        /// <summary>The text with &lt;, &gt;, &amp;, quotes and apostrophes escaped for XML.</summary>
        public static string EncodeXmlString(string text)
        {
            return text == null ? string.Empty : SecurityElement.Escape(text);
        }
    }
}

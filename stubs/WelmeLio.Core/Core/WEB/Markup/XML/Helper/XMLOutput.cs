// Replacement for the framework's XML formatter (WelmeLio.Core.WEB.Markup.XML.Helper); called members only.
using System.Xml;
using System.Xml.Linq;

namespace WelmeLio.Core.WEB.Markup.XML.Helper
{
    public static class XMLOutput
    {
        /// <summary>Indents well-formed XML; anything else comes back as it was.</summary>
        public static string XMLFormat(string xml)
        {
            try
            {
                return XDocument.Parse(xml).ToString();
            }
            catch (XmlException)
            {
                return xml;
            }
        }
    }
}

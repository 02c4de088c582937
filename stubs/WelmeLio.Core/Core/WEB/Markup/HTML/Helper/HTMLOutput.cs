// Replacement for the framework's HTML formatter (WelmeLio.Core.WEB.Markup.HTML.Helper); called members only.
using System.IO;
using System.Text;
using WelmeLio.Core.WEB.Markup.HTML.Elements;
using WelmeLio.Core.WEB.Markup.HTML.Parsing;
using WelmeLio.Core.WEB.Markup.ML.Elements;

namespace WelmeLio.Core.WEB.Markup.HTML.Helper
{
    public static class HTMLOutput
    {
        /// <summary>
        /// Lays HTML out for reading: one opening tag per line, indented by depth, with the text of
        /// each innermost element after its tag.
        /// </summary>
        public static string HTMLFormat(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return html;
            }
            HTMLIterator iterator = new HTMLIterator();
            StringBuilder output = new StringBuilder();
            foreach (HTMLElement element in iterator.ProcessSource(new StringReader(html)))
            {
                if (element.Structure == StructureType.Open)
                {
                    output.Append(' ', (iterator.TagStack.Count - 1) * 2).Append('<').Append(element.Content).Append('>').AppendLine();
                }
                else if (element.Structure == StructureType.Text && !string.IsNullOrWhiteSpace(element.Content))
                {
                    output.Append(' ', iterator.TagStack.Count * 2).Append(element.Content.Trim()).AppendLine();
                }
            }
            return output.ToString();
        }
    }
}

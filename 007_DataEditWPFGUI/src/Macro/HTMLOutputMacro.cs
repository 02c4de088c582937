/*
 * Extension methods that reformat an HTML string and put it on the clipboard. SetHTMLToClipboard
 * fills a data object with a plain text entry, then runs the source through CreateOutputHTML. It
 * adds that result as HTML through a helper and passes the object to the clipboard helper.
 * CreateOutputHTML streams the source through a parser into a processor built on the formatter,
 * which writes into a string builder.
 */
using System.IO;
using System.Text;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Text.Format.HTML.Parsing;
using WelmeLio.Core.Text.Format.HTML.Formatting;
using WelmeLio.Core.Text.Format.HTML.Interface;
using WelmeLio.Core.WEBEngine.Processor;
using WelmeLio.ApplicationCore.WPF.Windows;
using System.Windows;

namespace DataEdit.WPFGUI.Macro
{
    public static class HTMLOutputMacro
    {
        public static void SetHTMLToClipboard(this string htmlSource, string? textSource = null)
        {
            var outputData = new DataObject();
            // Both null and empty textSource fall back to the raw HTML markup as the plain text
            // entry.
            if (string.IsNullOrEmpty(textSource))
            {
                outputData.SetData(DataFormats.UnicodeText, htmlSource);
            }
            else 
            {
                outputData.SetData(DataFormats.UnicodeText, textSource);
            }

            string textHTML = htmlSource.CreateOutputHTML();

            Functions.CopyHtmlToDataObject(outputData, textHTML);
            ClipboardHelper.SetDataObjectSafe(outputData, true);
        }

        public static string CreateOutputHTML(this string htmlSource)
        {
            var parser = new HTMLParser();
            var formatter = new HTMLFormatter();
            var processor = new FileDisplayProcessor(formatter);

            StringBuilder sb = new StringBuilder();
            using (var inputHTML = new StringReader(htmlSource))
            using (var writter = new StringWriter(sb))
            {
                // The target must be set before parsing, because the processor writes its output
                // through this formatter.
                formatter.SetTarget(writter);
                parser.ProcessSource(inputHTML, processor, () => true);
            }
            // Both streams are disposed by now; the builder still holds everything written.
            return sb.ToString();
        }

    }
}

// Replacement for the framework's window helper functions (WelmeLio.ApplicationCore.WPF.Windows); called members only.
using System.Text;
using System.Windows;

namespace WelmeLio.ApplicationCore.WPF.Windows
{
    public static class Functions
    {
        /// <summary>
        /// Adds the HTML clipboard format (CF_HTML: a header of byte offsets, then the fragment in
        /// a page) to a data object.
        /// </summary>
        public static void CopyHtmlToDataObject(IDataObject dataObject, string html)
        {
            const string header = "Version:0.9\r\nStartHTML:{0:D10}\r\nEndHTML:{1:D10}\r\nStartFragment:{2:D10}\r\nEndFragment:{3:D10}\r\n";
            const string pageStart = "<html><body>\r\n<!--StartFragment-->";
            const string pageEnd = "<!--EndFragment-->\r\n</body></html>";
            Encoding utf8 = new UTF8Encoding(false);
            int headerLength = string.Format(header, 0, 0, 0, 0).Length;
            int startHtml = headerLength;
            int startFragment = startHtml + utf8.GetByteCount(pageStart);
            int endFragment = startFragment + utf8.GetByteCount(html ?? string.Empty);
            int endHtml = endFragment + utf8.GetByteCount(pageEnd);
            string data = string.Format(header, startHtml, endHtml, startFragment, endFragment) + pageStart + html + pageEnd;
            dataObject.SetData(DataFormats.Html, data);
        }
    }
}

using System;
using System.Globalization;
using System.Net;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;

namespace DataApp.Shared.Engine.ExchangeEdit.Helper
{
    /// <summary>
    /// The pieces of an HTML page written around a table: the page's opening and closing, its
    /// style (font, size, cell borders) and a cell's alignment attribute.
    /// </summary>
    public static class HTMLElements
    {
        public static String GetPageOpen()
        {
            return "<!DOCTYPE html>" + Environment.NewLine + "<html>" + Environment.NewLine + "<head><meta charset=\"utf-8\"></head>" + Environment.NewLine + "<body>";
        }

        public static String GetPageStyle(String fontName, Double fontSize, Boolean borders)
        {
            String style = "<style>table { border-collapse: collapse; font-family: '" + WebUtility.HtmlEncode(fontName) + "'; font-size: "
                           + fontSize.ToString(CultureInfo.InvariantCulture) + "pt; }";
            if (borders)
            {
                style += " th, td { border: 1px solid #999999; padding: 2px 4px; }";
            }
            return style + "</style>";
        }

        public static String GetPageClose()
        {
            return "</body>" + Environment.NewLine + "</html>";
        }

        /// <summary>The style attribute of a cell: its alignment, and whether its text wraps.</summary>
        public static String Format_Alignment(HAlignment alignment, Boolean wrap)
        {
            String align = alignment == HAlignment.Right ? "right" : alignment == HAlignment.Centre ? "center" : "left";
            return "style=\"text-align: " + align + ";" + (wrap ? String.Empty : " white-space: nowrap;") + "\"";
        }
    }
}

using System;
using System.Net;
using System.Text;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataApp.Shared.Engine.ExchangeEdit.Helper
{
    /// <summary>
    /// Writes one record of a view as an HTML table: a line for each shown column, headed by the
    /// column's name when asked, with the record's value beside it.
    /// </summary>
    public class HTMLTableRecord
    {
        private readonly Boolean _addHeader;

        public HTMLTableRecord(Boolean addHeader)
        {
            _addHeader = addHeader;
        }

        public String FormatRecord(View view, Int32 row)
        {
            StringBuilder html = new StringBuilder("<table>");
            for (Int32 column = 0; column < view.Columns.Count; column++)
            {
                html.Append("<tr>");
                if (_addHeader)
                {
                    html.Append("<th>").Append(WebUtility.HtmlEncode(view.Columns[column].Name)).Append("</th>");
                }
                html.Append("<td>").Append(WebUtility.HtmlEncode(view.GetValue(row, column) ?? String.Empty)).Append("</td>");
                html.Append("</tr>");
            }
            return html.Append("</table>").ToString();
        }
    }
}

using System;
using System.Text;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataApp.Shared.Engine.ExchangeEdit.Helper
{
    /// <summary>
    /// Writes one record of a view as text: a line for each shown column, its name and the
    /// record's value separated by a tab.
    /// </summary>
    public class TextRecord
    {
        public String FormatRecord(View view, Int32 row)
        {
            StringBuilder text = new StringBuilder();
            for (Int32 column = 0; column < view.Columns.Count; column++)
            {
                text.Append(view.Columns[column].Name).Append('\t').Append(view.GetValue(row, column) ?? String.Empty).Append(Environment.NewLine);
            }
            return text.ToString();
        }
    }
}

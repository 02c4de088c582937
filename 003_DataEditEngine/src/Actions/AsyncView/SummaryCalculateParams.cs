/*
 * Bundles the inputs of a summary calculation as settable properties: a source view, a column
 * array, the column to summarise with its text type, and a culture.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System.Globalization;

namespace DataEdit.Engine.Actions.AsyncView;

public class SummaryCalculateParams
{
    public View Source { get; set; }
    public Column[] ColumnsChangeOf { get; set; }
    public Column ColumnSumarise { get; set; }
    public TextType TypeSummarise { get; set; }
    public CultureInfo Region { get; set; }
}

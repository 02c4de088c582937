/*
 * Holds the outcome of a summary calculation as one table.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataEdit.Engine.Actions.AsyncView;

public class SummaryCalculateResult
{
    public Table Result { get; set; }
}

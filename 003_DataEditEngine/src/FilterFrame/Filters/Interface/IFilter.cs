/*
 * Filter element bound to a single column, which it also reports by name.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataEdit.Engine.FilterFrame.Filters.Interface
{
    public interface IFilter : IFilterElement
    {
        Column Column { get; }
        string ColumnName { get; }
    }
}

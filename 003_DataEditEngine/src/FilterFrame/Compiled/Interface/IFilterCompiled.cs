/*
 * Evaluated filter that tests whole rows, or one row's column for previews.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataEdit.Engine.FilterFrame.Compiled.Interface
{
    public interface IFilterCompiled
    {
        bool IsPreviewMatch(Row rowSource, int rowIndex, Column column);

        bool IsRowMatch(Row rowSource, int rowIndex);
    }
}

using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.Engine.ExchangeEdit.Interface
{
    /// <summary>
    /// A target that reads every row once before writing, e.g. to measure column widths.
    /// </summary>
    public interface ITargetPreview
    {
        void PreviewStart(IColumnCollection columns);

        void PreviewRow(IColumnCollection columns, Row row);

        void PreviewEnd(IColumnCollection columns);
    }
}

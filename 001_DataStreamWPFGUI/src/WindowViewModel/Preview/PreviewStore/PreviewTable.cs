/*
 * Table that receives preview output and carries a change monitor. It gives the base store a
 * factory, so every row the store creates, copies or reads is a PreviewRow, while columns stay
 * plain DataColumns. The monitor records which rule operators changed which columns, rows and
 * cells. The side panel reads operator IDs from it, and the preview target reads per-cell change
 * counts from it.
 */
using DataApp.Shared.Engine.DataClean.Monitor;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.Storage.DataStore.Interface;
using WelmeLio.Core.TextTable.Storage.DataStore.Storage;
using System.IO;

namespace DataStream.WPFGUI.WindowViewModel.Preview.PreviewStore;

public class PreviewTable : DataStore<DataColumn, PreviewRow>
{
    private class StageFactory : IDataEntityFactory
    {
        public IDataColumn CreateColumn(IDataColumnCollection columnsOwner) => new DataColumn(columnsOwner);

        public IDataColumn CreateColumn(IDataColumnCollection columnsOwner, IColumnEx column)
            => new DataColumn(columnsOwner, column, false);

        public IDataColumn CreateColumn(IDataColumnCollection columnsOwner, BinaryReader binaryReader)
            => new DataColumn(columnsOwner, binaryReader);

        public IDataRow CreateRow(IDataStore dataStore) => new PreviewRow(dataStore);

        public IDataRow CreateRow(IDataStore dataStore, IRowEx rowCopy) => new PreviewRow(dataStore, rowCopy);

        public IDataRow CreateRow(IDataStore dataStore, BinaryReader binaryReader) => new PreviewRow(dataStore, binaryReader);
    }
    /// <summary>
    /// Created once with the table and never replaced, so Monitor always returns the same instance.
    /// </summary>
    private readonly ChangeMonitorTrack _changeMonitor = new();

    public PreviewTable() : base(new StageFactory()) { }

    public PreviewTable(int intColumnCount) : base(intColumnCount, new StageFactory()) { }

    public PreviewTable(DataColumnCollection<DataColumn> ccCopy) : base(ccCopy, new StageFactory()) { }

    public ChangeMonitorTrack Monitor => _changeMonitor;
}

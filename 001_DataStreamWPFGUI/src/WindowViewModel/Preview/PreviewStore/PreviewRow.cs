/*
 * Row type for PreviewTable. Its constructors pass through to the base row to create an empty row,
 * a copy of another row, or a row read from a binary stream.
 */
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.Storage.DataStore.Interface;
using WelmeLio.Core.TextTable.Storage.DataStore.Storage;
using System.IO;

namespace DataStream.WPFGUI.WindowViewModel.Preview.PreviewStore;

public class PreviewRow : DataRow<DataColumn>
{
    public PreviewRow(IDataStore dataStore) : base(dataStore) { }

    public PreviewRow(IDataStore dataStore, IRowEx row) : base(dataStore, row, false) { }

    public PreviewRow(IDataStore dataStore, BinaryReader binaryReader) : base(dataStore, binaryReader) { }
}

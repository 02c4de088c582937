using System;
using WelmeLio.Core.TextTable.Storage.Shared;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using DataApp.Shared.Engine.DataCleanContext;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Model;

namespace DataEdit.Engine.DataCleanContext.Interface
{
    /// <summary>
    /// Row source for data cleaning; it is disposable, so the owner must dispose it after the last
    /// fetch.
    /// </summary>
    public interface ICleanSource : IDisposable
    {
        // Open the source schema
        StageColumns OpenSchema();
        // Make any stage changes required after adding columns within the document
        void ApplyColumnChanges_Add(DataColumnCollection<DataColumn> columns);
        // Fetch the next row into the row data; returns false when there are no more rows
        bool FetchRow(StageColumns sourceSchema, SourceData rowData);
        // Apply any required changes for the specified rows. Undo capture mechanisms must be in place.
        void ApplyRowChanges(DataColumnCollection<DataColumn> columns, DataStage dataStage);
        // Make any stage changes required after removing columns within the document
        void ApplyColumnChanges_Remove(DataColumnCollection<DataColumn> columns);
        // Make any stage changes for column changes
        void ApplyColumnChanges_Align(DataColumnCollection<DataColumn> columns);
    }
}

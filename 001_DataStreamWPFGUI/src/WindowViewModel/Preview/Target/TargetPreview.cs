/*
 * Pipeline target that copies each staged row into a PreviewTable. Open adds the destination
 * schema to the table's columns through AddShadowCopy, WriteRow runs once per row, and Close does
 * nothing.
 */
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.TableConsumer;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataStream.WPFGUI.WindowViewModel.Preview.Target;

public class TargetPreview(PreviewStore.PreviewTable previewTable, NameValueBagObject valueBag) : TargetBase(string.Empty, valueBag, null)
{
    private readonly PreviewStore.PreviewTable _previewTable = previewTable;

    public override void Open(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema)
    {
        _previewTable.Columns.AddShadowCopy(destSchema);
    }

    public override void WriteRow(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema, StageRow dataRow)
    {
        // Each non-null value is wrapped in a PreviewCell whose ChangeCount comes from the table's
        // monitor for this column and the new row. Null values are left as CreateRow set them.
        var newRow = _previewTable.CreateRow(dataRow);
        foreach (var column in destSchema)
        {
            var value = dataRow[column];
            if (value != null)
            {
                newRow[column] = new PreviewStore.PreviewCell { Value = value, ChangeCount = _previewTable.Monitor.GetCellChangeCount(column, newRow) };
            }
        }
        _previewTable.Rows.Add(newRow as PreviewStore.PreviewRow);
    }

    public override void Close(ITaskMonitor monitor, bool bSuccessful) { }
}

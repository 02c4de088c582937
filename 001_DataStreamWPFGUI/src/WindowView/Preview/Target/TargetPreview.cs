/*
 * A target that writes job output rows into a PreviewTable. Open adds a shadow copy of the
 * destination schema to the table's columns. WriteRow then builds a row from each stage row, fills
 * it with PreviewCell objects holding the value and the change count that the table's monitor
 * records for that cell, and appends the row. Close does nothing.
 */
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Target.TableConsumer;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using DataStream.Engine.Job.CleanerManagement;
using DataStream.WPFGUI.WindowView.Preview.PreviewStore;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.Storage.DataStore.Interface;
using WelmeLio.Core.TextTable.Storage.DataStore.Storage;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataStream.WPFGUI.WindowView.Preview.Target
{
	public class TargetPreview : TargetBase
	{
		private readonly PreviewTable _previewTable;

		public TargetPreview(PreviewTable previewTable, NameValueBagObject valueBag)
			: base(string.Empty, valueBag, null)
		{
			_previewTable = previewTable;
		}

		public override void Open(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema)
		{
			_previewTable.Columns.AddShadowCopy(destSchema);
		}
		public override void WriteRow(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema, DataApp.Shared.Engine.Exchange.Stage.StageRow dataRow)
		{
			IDataRow row = _previewTable.CreateRow(dataRow);

			foreach (IDataColumn column in destSchema)
			{
				string value = dataRow[column];

				// A null value leaves the cell unset, so only columns that have a value get a
				// PreviewCell.
				if (value is not null)
                {
					// The change count is looked up against the new row and the schema column, so
					// the grid can mark cells that cleaning rules altered through HasChanged.
					row[column] = new PreviewCell()
                    {
                        Value = value,
						ChangeCount = _previewTable.Monitor.GetCellChangeCount(column, row)
					};
				}
			}

			_previewTable.Rows.Add(row as PreviewRow);
		}
		public override void Close(ITaskMonitor monitor, bool bSuccessful)
		{
		}
	}
}

/*
 * A data store for preview output whose rows are PreviewRow and whose columns are the plain
 * DataColumn type. Each constructor gives the base a new private StageFactory. The factory creates
 * columns and rows from scratch, from a copy, or from a BinaryReader, and every one of its row
 * overloads returns a PreviewRow. Each table owns a single ChangeMonitorTrack, created with it and
 * exposed as Monitor, which the preview target and the cell-changes panel query for recorded
 * changes.
 */
using System.IO;
using WelmeLio.Core.TextTable.Storage.DataStore.Interface;
using WelmeLio.Core.TextTable.Storage.DataStore.Storage;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.DataClean.Monitor;

namespace DataStream.WPFGUI.WindowView.Preview.PreviewStore
{
	public class PreviewTable : DataStore<WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn, PreviewRow>
	{
        private readonly ChangeMonitorTrack _changeMonitor = new ChangeMonitorTrack();

        public PreviewTable() : base(new StageFactory())
		{
		}

		public PreviewTable(int intColumnCount) : base(intColumnCount, new StageFactory())
		{
		}

		public PreviewTable(DataColumnCollection<WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn> ccCopy) : base(ccCopy, new StageFactory())
		{
		}

        public ChangeMonitorTrack Monitor { get => _changeMonitor; }

		private class StageFactory : IDataEntityFactory
		{
			public IDataColumn CreateColumn(IDataColumnCollection columnsOwner)
			{
				return new WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn(columnsOwner);
			}

			public IDataColumn CreateColumn(IDataColumnCollection columnsOwner, IColumnEx column)
			{
				return new WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn(columnsOwner, column, false);
			}

			public IDataColumn CreateColumn(IDataColumnCollection columnsOwner, BinaryReader binaryReader)
			{
				return new WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn(columnsOwner, binaryReader);
			}

			public IDataRow CreateRow(IDataStore dataStore)
			{
				return new PreviewRow(dataStore);
			}

			public IDataRow CreateRow(IDataStore dataStore, IRowEx rowCopy)
			{
				// A copied row goes through the PreviewRow constructor that passes bCreateCells:
				// false.
				return new PreviewRow(dataStore, rowCopy);
			}

			public IDataRow CreateRow(IDataStore dataStore, BinaryReader binaryReader)
			{
				return new PreviewRow(dataStore, binaryReader);
			}
		}
	}
}

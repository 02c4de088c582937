/*
 * The row type of the preview table, passing each of its three constructors through to DataRow.
 * Only the copying constructor differs: it passes bCreateCells as false to the base.
 */
using WelmeLio.Core.TextTable.Storage.DataStore.Interface;
using WelmeLio.Core.TextTable.Storage.DataStore.Storage;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using System.IO;

namespace DataStream.WPFGUI.WindowView.Preview.PreviewStore
{
	public class PreviewRow : DataRow<DataColumn>
	{
		public PreviewRow(IDataStore dataStore)
			: base(dataStore)
		{
		}
		public PreviewRow(IDataStore dataStore, IRowEx row)
			: base(dataStore, row, bCreateCells: false)
		{
		}
		public PreviewRow(IDataStore dataStore, BinaryReader binaryReader)
			: base(dataStore, binaryReader)
		{
		}
	}
}

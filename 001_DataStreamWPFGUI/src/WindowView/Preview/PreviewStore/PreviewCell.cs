/*
 * Holds the preview cell types: a location that pairs a preview row with a column, and a cell
 * value whose HasChanged is true when ChangeCount is above zero.
 */
namespace DataStream.WPFGUI.WindowView.Preview.PreviewStore
{
    public struct PreviewCellLocation
    {
        public PreviewRow Row { get; set; }
        public WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn Column { get; set; }
    }

	public class PreviewCell
	{
		public string Value { get;  set; }
        public int ChangeCount { get; set; }
		public bool HasChanged => ChangeCount > 0;

		public PreviewCell()
        {
        }
	}
}

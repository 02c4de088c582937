using WelmeLio.Core.Analyse.Column.Shared;
using WelmeLio.Core.ArrayHelper.Array2D.Interface;
using WelmeLio.Core.Data.Model.Assist.Association;
using WelmeLio.Core.Data.Model.Assist.Association.Interface;
using WelmeLio.Core.Architecture.Diagnostics;

namespace DataStream.WPFGUI.WindowView.Preview.PreviewStore
{
    public struct PreviewCellLocation
    {
        public PreviewRow Row { get; set; }
        public WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn Column { get; set; }
    }

	/// <summary>
	/// One output cell; HasChanged is true when ChangeCount is above zero, so a count of 0 means
	/// unchanged.
	/// </summary>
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

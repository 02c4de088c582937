/*
 * Identifies one preview cell by its row and column objects.
 */
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataStream.WPFGUI.WindowViewModel.Preview.PreviewStore;

public struct PreviewCellLocation
{
    public PreviewRow Row { get; set; }
    public DataColumn Column { get; set; }
}

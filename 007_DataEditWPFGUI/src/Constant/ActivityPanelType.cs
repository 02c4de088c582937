/*
 * Identifies which activity panel a document view shows or closes; None is the zero default.
 */
namespace DataEdit.WPFGUI.Constant
{
    public enum ActivityPanelType
    {
        None,
        QuickFilter,
        Filter,
        DuplicateRows,
        Construct,
        Search,
        Replace,
        Toolbox,
        Sort,
        ColumnTools,
        RowTools,
        CellTools,
        DataCleaner,
        Summary,
        Graph
    }
}

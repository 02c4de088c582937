/*
 * Kinds of document view, with None for no type.
 */
namespace DataEdit.Engine.Document.Constant
{
    public enum DataViewType
    {
        None,

        Main,
        QuickFilter,
        Filter,
        DuplicateRows,
        Construct,
        View_Set,
        View_Layout,
        OpenFile
    }
}

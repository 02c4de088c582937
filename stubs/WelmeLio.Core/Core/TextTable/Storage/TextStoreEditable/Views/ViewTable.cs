// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views
{
    /// <summary>
    /// The view of all a table's rows in the table's own order (sorting it sorts the table).
    /// </summary>
    public class ViewTable : View
    {
        public ViewTable(Table source)
            : base(source)
        {
        }

        public override RowCollection Rows => Source.Rows;
    }
}

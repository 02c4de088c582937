using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.Interface;

namespace DataEdit.Engine.Document.DocumentView
{
    /// <summary>
    /// The view of the rows whose values in chosen columns repeat.
    /// </summary>
    public class DocumentViewDuplicateRows : DocumentViewDerived
    {
        public DocumentViewDuplicateRows(DataDocument document, IDataView source)
            : base(document, source)
        {
        }

        public override string TypeName => "Duplicate Rows";

        public override DataViewType ViewType => DataViewType.DuplicateRows;
    }
}

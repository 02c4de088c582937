using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.Interface;

namespace DataEdit.Engine.Document.DocumentView
{
    /// <summary>
    /// The view of the rows that match a quick text filter.
    /// </summary>
    public class DocumentViewQuickFilter : DocumentViewDerived
    {
        public DocumentViewQuickFilter(DataDocument document, IDataView source)
            : base(document, source)
        {
        }

        public override string TypeName => "Quick Filter";

        public override DataViewType ViewType => DataViewType.QuickFilter;
    }
}

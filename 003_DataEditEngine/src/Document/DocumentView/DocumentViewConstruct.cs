using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.Interface;

namespace DataEdit.Engine.Document.DocumentView
{
    /// <summary>
    /// The view of the rows built up by hand from other views.
    /// </summary>
    public class DocumentViewConstruct : DocumentViewDerived
    {
        public DocumentViewConstruct(DataDocument document, IDataView source)
            : base(document, source)
        {
        }

        public override string TypeName => "Construct";

        public override DataViewType ViewType => DataViewType.Construct;
    }
}

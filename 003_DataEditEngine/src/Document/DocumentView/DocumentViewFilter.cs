using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.Interface;
using DataEdit.Engine.FilterFrame.Filters;

namespace DataEdit.Engine.Document.DocumentView
{
    /// <summary>
    /// The view of the rows that match a filter tree.
    /// </summary>
    public class DocumentViewFilter : DocumentViewDerived
    {
        public DocumentViewFilter(DataDocument document, IDataView source, Filter_Root filter)
            : base(document, source)
        {
            Filter = filter;
        }

        /// <summary>
        /// The filter the view was opened with; null for a new, empty filter.
        /// </summary>
        public Filter_Root Filter { get; }

        public override string TypeName => "Filter";

        public override DataViewType ViewType => DataViewType.Filter;
    }
}

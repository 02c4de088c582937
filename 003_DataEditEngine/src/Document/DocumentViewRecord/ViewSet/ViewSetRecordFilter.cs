using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.Interface;
using DataEdit.Engine.FilterFrame.Filters;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataEdit.Engine.Document.DocumentViewRecord.ViewSet
{
  /// <summary>
  /// Saved settings for a filter-tree view, holding the source view and the root of the filter
  /// tree.
  /// </summary>
  public class ViewSetRecordFilter : ViewSetRecordShared
  {
    private IDataView _documentSource;
    private Filter_Root _filterRoot;

    /// <summary>
    /// Gets the data view type.
    /// </summary>
    public override DataViewType ViewType => DataViewType.Filter;

    /// <summary>
    /// Gets or sets the which document view to use for filtering.
    /// </summary>
    public IDataView Source
    {
      get => _documentSource;
      set => _documentSource = value;
    }

    /// <summary>
    /// Gets or sets the filter frames.
    /// </summary>
    public Filter_Root Filter
    {
      get => _filterRoot;
      set => _filterRoot = value;
    }

    internal override void ResolveColumns(IColumnCollection columns)
    {
      // A record with no filter tree still resolves its base columns.
      _filterRoot?.ResolveColumn(columns);

      base.ResolveColumns(columns);
    }
  }
}

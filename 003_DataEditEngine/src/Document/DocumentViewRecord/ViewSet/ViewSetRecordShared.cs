using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Model;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataEdit.Engine.Document.DocumentViewRecord.ViewSet
{
  /// <summary>
  /// Base for saved view settings; ViewType is None unless a derived type overrides it.
  /// </summary>
  public class ViewSetRecordShared
  {
    private readonly ColumnViewRecordCollection _columnRecordCollection = [];
    private ViewSetRecordCollection _viewCollection;

    /// <summary>
    /// Name and description start empty rather than null.
    /// </summary>
    private string _manualName = string.Empty;
    private string _viewDescription = string.Empty;
    /// <summary>
    /// Null means nothing is frozen.
    /// </summary>
    private int? _frozenColumn;
    private int? _frozenRow;

    /// <summary>
    /// Gets the columns within the view.
    /// </summary>
    public ColumnViewRecordCollection Columns => _columnRecordCollection;

    /// <summary>
    /// Gets or sets the name of the manual.
    /// </summary>
    public string ManualName
    {
      get => _manualName;
      set => _manualName = value;
    }

    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    public string Description
    {
      get => _viewDescription;
      set => _viewDescription = value;
    }

    /// <summary>
    /// Gets the data view type.
    /// </summary>
    public virtual DataViewType ViewType => DataViewType.None;

    /// <summary>
    /// Gets or sets the frozen column.
    /// </summary>
    public int? FrozenColumn
    {
      get => _frozenColumn;
      set => _frozenColumn = value;
    }

    /// <summary>
    /// Gets or sets the frozen row.
    /// </summary>
    public int? FrozenRow
    {
      get => _frozenRow;
      set => _frozenRow = value;
    }

    /// <summary>
    /// Derived records override this to match their own column references when data loads.
    /// </summary>
    internal virtual void ResolveColumns(IColumnCollection columns)
    {
    }

    /// <summary>
    /// Assigns the owning collection only when it differs; null detaches the record.
    /// </summary>
    internal void SetOwner(ViewSetRecordCollection viewCollection)
    {
      if (!Equals(_viewCollection, viewCollection))
      {
        _ = _viewCollection;
        _viewCollection = viewCollection;
        _ = _viewCollection;
      }
    }
  }
}

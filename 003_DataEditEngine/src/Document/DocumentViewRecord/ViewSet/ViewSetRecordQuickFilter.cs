using System.Xml.Serialization;
using DataEdit.Engine.Document.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Document.DocumentViewRecord.ViewSet
{
  /// <summary>
  /// Saved settings for a quick filter: expression text plus match-all and invert flags.
  /// </summary>
  public class ViewSetRecordQuickFilter : ViewSetRecordShared
  {
    /// <summary>
    /// No initial value, so the expression is null until set.
    /// </summary>
    private string _filterExpression;
    private bool _filterMatchAll;
    private bool _filterInvert;

    /// <summary>
    /// Gets the data view type.
    /// </summary>
    public override DataViewType ViewType => DataViewType.QuickFilter;

    /// <summary>
    /// Gets or sets the quick filter string text expression.
    /// </summary>
    public string FilterExpression
    {
      get => _filterExpression;
      set => _filterExpression = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether create filter match must all string compairs.
    /// </summary>
    public bool FilterMatchAll
    {
      get => _filterMatchAll;
      set => _filterMatchAll = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether matching should be inverted.
    /// </summary>
    public bool FilterInvert
    {
      get => _filterInvert;
      set => _filterInvert = value;
    }
  }
}

using System.Xml.Serialization;
using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet.Model;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataEdit.Engine.Document.DocumentViewRecord.ViewSet
{
  /// <summary>
  /// Saved settings for a duplicate-row search: the chosen columns plus comparison flags.
  /// </summary>
  public class ViewSetRecordDuplicateRows : ViewSetRecordShared
  {
    /// <summary>
    /// Readonly and created empty, so the selection is never null.
    /// </summary>
    private readonly ColumnSelectRecordCollection _columnSelected = [];
    private bool _matchCase;
    private bool _ignoreSymbols;
    private bool _ignoreEmpty;
    private bool _invertResults;

    /// <summary>
    /// Gets the data view type.
    /// </summary>
    public override DataViewType ViewType => DataViewType.DuplicateRows;

    /// <summary>
    /// Gets the columns record.
    /// </summary>
    public ColumnSelectRecordCollection ColumnsSelected => _columnSelected;

    /// <summary>
    /// Gets or sets a value indicating whether to match case checking.
    /// </summary>
    public bool MatchCase
    {
      get => _matchCase;
      set => _matchCase = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether to ignore symbols checking.
    /// </summary>
    public bool IgnoreSymbols
    {
      get => _ignoreSymbols;
      set => _ignoreSymbols = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether to ignore empty checking.
    /// </summary>
    public bool IgnoreEmpty
    {
      get => _ignoreEmpty;
      set => _ignoreEmpty = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether to invert the results checking.
    /// </summary>
    public bool InvertResults
    {
      get => _invertResults;
      set => _invertResults = value;
    }

    /// <summary>
    /// The selected columns are matched first, then the shared base columns.
    /// </summary>
    internal override void ResolveColumns(IColumnCollection columns)
    {
      // Records whose column cannot be found keep no column and their saved name.
      _columnSelected.ResolveColumns(columns);

      base.ResolveColumns(columns);
    }
  }
}

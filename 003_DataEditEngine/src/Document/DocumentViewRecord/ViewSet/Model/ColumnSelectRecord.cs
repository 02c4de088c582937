using System.Xml.Serialization;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataEdit.Engine.Document.DocumentViewRecord.ViewSet.Model
{
  /// <summary>
  /// A selected column remembered by display name, or by a bracketed index, so it can be matched
  /// again after the data reloads.
  /// </summary>
  public class ColumnSelectRecord
  {
    private ColumnSelectRecordCollection _viewCollection;
    private Column _colView;
    private string _columnName = string.Empty;

    /// <summary>
    /// Parameterless so the XML serializer can create the record and set ColumnName.
    /// </summary>
    internal ColumnSelectRecord()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColumnSelectRecord"/> class.
    /// </summary>
    /// <param name="colView"> The column being created as a record. </param>
    public ColumnSelectRecord(Column colView)
    {
      _colView = colView;
      _columnName = GetColumnName(_colView);
    }

    /// <summary>
    /// Gets the column.
    /// </summary>
    [XmlIgnore]
    public Column Column => _colView;

    /// <summary>
    /// Gets the name of the column that this record represent.
    /// </summary>
    public string ColumnName
    {
      get => _columnName;
      // Only takes effect while no column is bound, so the name from the XML cannot override a
      // resolved column.
      private set
      {
        if (_colView == null)
        {
          _columnName = value;
        }
      }
    }

    internal bool HasColumn(Column column)
    {
      // Throws if the record has no resolved column.
      return _colView.ID == column.ID;
    }

    internal bool ResolveColumn(IColumnCollection columns)
    {
      // An unresolved name leaves the column null and keeps the original text, so it can be
      // matched again later.
      _colView = ResolveColumn(columns, _columnName);
      if (_colView != null)
      {
        _columnName = GetColumnName(_colView);
      }
      return _colView != null;
    }

    internal void SetOwner(ColumnSelectRecordCollection viewCollection)
    {
      if (!Equals(_viewCollection, viewCollection))
      {
        _ = _viewCollection;
        _viewCollection = viewCollection;
        _ = _viewCollection;
      }
    }

    protected Column ResolveColumn(IColumnCollection columns, string columnName)
    {
      if (string.IsNullOrEmpty(columnName))
      {
        return null;
      }

      Column column = columns[columnName];
      // The name lookup comes first; an index is tried only when no column has that name. For
      // example, "[2]" trims to "2" and selects columns[2] if that index is in range. At least
      // three characters are required, so a bare "5" is not read as an index.
      if ((column == null) && (columnName.Length >= 3) && int.TryParse(columnName.Trim(new[] { '[', ']' }), out int colIndex) && columns.IsIndexInRange(colIndex))
      {
        column = columns[colIndex];
      }

      return column;
    }

    protected string GetColumnName(Column colView)
    {
      // Empty when the column is null, so the name is never null.
      return colView == null ? string.Empty : colView.DisplayName();
    }
  }
}

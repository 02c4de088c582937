using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM.Helper;

using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;

using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList;

using DataEdit.WPFGUI.ViewControl.ColumnSelectSort.Model;
using DataEdit.WPFGUI.Model;


using ColumnMove = System.Tuple<int, int>;

namespace DataEdit.WPFGUI.ViewControl.ColumnSelectSort
{
  /// <summary>
  /// Contains all the data we need to define the columns to show and how they are to be sorted
  /// </summary>
  public class ColumnSelectSortControlModel : NotificationObject
  {
    private string              _sourceTitle = "Source Columns";
    private string              _selectedTitle = "Sort Columns";
    private IColumnCollection   _columnsSource;
    private bool                _holdUpdates;
    private bool                _delayedReset;
    private readonly ColumnItemCollection             _viewColumnSource;
    private readonly ColumnSortItemCollection         _viewColumnSort;
    private readonly List<ListEntry<TextType>>        _columnTypes;

    // Intentionally scooting my commands in amongst everyone else
    #region Construction / commands
    private RelayCommand        _relayCmdSyncColumns;  // Assigned by whom ever is using this control
    private RelayCommand        _relayCmdAddColumn;
    private RelayCommand        _relayCmdRemoveColumn;
    private RelayCommand        _relayCmdMoveUp;
    private RelayCommand        _relayCmdMoveDown;

    public ColumnSelectSortControlModel()
    {
      _viewColumnSource = new ColumnItemCollection(true);
      _viewColumnSort = new ColumnSortItemCollection((col) => { return new ItemSelect<ColumnSortItem>(col); } );

      _columnTypes = Enum<TextType>.GetDisplayList().ToList();
    }
    #endregion

    #region Public Interface to co-operate with ColumnSelectSortControl

    #region Property interface
    /// <summary>
    /// The Source Set of Columns to pick from
    /// </summary>
    public IColumnCollection      SourceColumns
    {
      get { return _columnsSource; }
      set
      {
        // Reassigning the same collection does nothing, so the handler is never attached twice.
        if (!object.Equals(_columnsSource, value))
        {
          if (_columnsSource != null)
          {
            // Revert back to Who is available
            _columnsSource.ColumnChange -= _observableSource_ColumnChange;
            // The sort items refer to columns of the old source, so they are dropped before the
            // new source is attached.
            _viewColumnSort.Clear();
            _viewColumnSource.SourceColumns = null;
          }
          _columnsSource = value;
          if (_columnsSource != null)
          {
            _viewColumnSource.SourceColumns = _columnsSource;
            _columnsSource.ColumnChange += _observableSource_ColumnChange;
          }
        }
      }
    }

    /// <summary>
    /// The Title to be used as the Header over what columns are to be used
    /// </summary>
    public string                 SourceTitle
    {
      get { return _sourceTitle; }
      set { SetAndNotify(ref _sourceTitle, value); }
    }

    /// <summary>
    /// The Title to be used as the Header over what columns have been selected
    /// </summary>
    public string                 SelectedTitle
    {
      get { return _selectedTitle; }
      set { SetAndNotify(ref _selectedTitle, value); }
    }

    /// <summary>
    /// Says whether we have changes held off
    /// </summary>
    public bool                   UpdatesHeld
    { 
      get { return _holdUpdates; }
    }

    public bool                   CanSyncColumns 
    { 
      get { return _relayCmdSyncColumns != null; }
    }
    #endregion

    #region Interface functions
    /// <summary>
    /// Hold all our updates so we don't get force updated
    /// </summary>
    /// <returns></returns>
    public bool                   UpdatesHold()
    {
      if (_holdUpdates)
        return false;
      _viewColumnSource.UpdatesHold();
      _holdUpdates = true;
      _delayedReset = false;
      return true;
    }
    /// <summary>
    /// Record the items we no longer hold and report if an Internal reset happened
    /// </summary>
    /// <returns>Have the sort items changed</returns>
    public bool                   UpdatesRelease()
    {
      if (!_holdUpdates)
        return false;
      _viewColumnSource.UpdatesRelease();
      _holdUpdates = false;
      if (_delayedReset) 
      {
        _delayedReset = false;
        _viewColumnSort.Clear(); 
        return true; 
      }
      return false;
    }
    /// <summary>
    /// Replace the sort columns with the source columns whose IDs are given, in source order
    /// </summary>
    /// <param name="columnIDs"></param>
    public void                   UpdateSelection(HashSet<uint> columnIDs)
    {
      if (columnIDs == null)
        return;
      _viewColumnSort.Clear();
      for (int intIndex = _columnsSource.Count-1; intIndex >= 0; intIndex--)
      {
        Column column = _columnsSource[intIndex];
        if (columnIDs.Contains(column.ID))
          _viewColumnSort.Add(column);
      }
    }
    /// <summary>
    /// We have a new Column Selection. The SourceColumn has to already be set.
    /// </summary>
    /// <param name="rowSort"></param>
    public void                   SetFrom(RowSort rowSort)
    {
      // Don't need the old information
      _viewColumnSort.Clear();
      if (rowSort != null)
      {
        // Each Add inserts at the front, so the sort list ends up in the reverse of rowSort's
        // order.
        for (int intIndex = 0; intIndex < rowSort.Count; intIndex++)
        {
          RowSortProperty columnSort = rowSort[intIndex];
          ColumnSortItem columnInfo;

          columnInfo = new ColumnSortItem(columnSort.Column);
          columnInfo.SortType = columnSort.SortType;
          columnInfo.Direction = columnSort.Direction;   
          
          _viewColumnSort.Add(columnInfo);
        } 
      }
    }
    #endregion
    #endregion

    #region Interface with View Model Component
    public ColumnItemCollection                                 ViewColumnsSource { get { return _viewColumnSource; } }
    public ColumnSortItemCollection                             ViewColumnsSort { get { return _viewColumnSort; } }
    public IEnumerable<ListEntry<TextType>>                     ColumnTypes { get { return _columnTypes; } }
    
    /// <summary>
    /// Setting this raises CanSyncColumns, since that property depends only on whether a command
    /// has been assigned.
    /// </summary>
    public RelayCommand                                         CommandSyncColumns 
    { 
      get { return _relayCmdSyncColumns; } 
      set 
      { 
        _relayCmdSyncColumns = value;
        RaisePropertyChanged("CanSyncColumns");
      } 
    }

    public RelayCommand                   CommandAddColumn 
    { 
      get { return _relayCmdAddColumn ?? (_relayCmdAddColumn = new RelayCommand(ActionAddColumn, ActionCanAddColumn)); }
    }
    public RelayCommand                   CommandRemoveColumn  
    { 
      get { return _relayCmdRemoveColumn ?? (_relayCmdRemoveColumn = new RelayCommand(ActionRemoveColumn, ActionCanRemoveColumn)); }            
    }
    public RelayCommand                   CommandMoveUp        
    { 
      get { return _relayCmdMoveUp ?? (_relayCmdMoveUp = new RelayCommand(ActionMoveUp, ActionCanMoveUp)); } 
    }
    public RelayCommand                   CommandMoveDown      
    { 
      get { return _relayCmdMoveDown ?? (_relayCmdMoveDown = new RelayCommand(ActionMoveDown, ActionCanMoveDown)); }
    }
    #endregion

    #region Command implementation

    #region Basic Control
    /// <summary>
    /// Add puts each column at the front, or flips its direction if it is already first, so adding
    /// several columns reverses their order, and adding a lone column that is already first flips
    /// its direction.
    /// </summary>
    private void ActionAddColumn(object objParams)
    {
      // Selecting items while enumerating will mangle enumeration. So save off the selected items
      var selectedItems = _viewColumnSource.GetSelectedItems().ToList();
      // Hold off events since we are loading in item at a time
      _viewColumnSort.HoldEvents();
      foreach (Column column in selectedItems)
      {
        _viewColumnSort.Add(column);
        _viewColumnSort[column].IsSelected = true;
      }
      // We can now let the cheech know
      _viewColumnSort.ReleaseEvents();
    }
    private bool ActionCanAddColumn(object objParam)
    {
      return _viewColumnSource.SelectedCount > 0;
    }
    private void ActionRemoveColumn(object objParams)
    {
      // Selecting items while enumerating will mangle enumeration. So save off the selected items
      var selectedItems = _viewColumnSort.GetSelectedItems().ToList();
      // Hold off events since we are loading in item at a time
      _viewColumnSort.HoldEvents();
      foreach (ColumnSortItem column in selectedItems)
      {
        _viewColumnSort.Remove(column);
        // The removed column is selected again in the source list so it can be added back straight
        // away.
        _viewColumnSource[column.SortColumn].IsSelected = true;
      }
      // We can now let the cheech know
      _viewColumnSort.ReleaseEvents();
    }
    private bool ActionCanRemoveColumn(object objParam)
    {
      return _viewColumnSort.SelectedCount > 0;
    }
    private void ActionMoveUp(object objParams)
    {
      _viewColumnSort.HoldEvents();
      _viewColumnSort.SelectionMoveUp();
      _viewColumnSort.ReleaseEvents();
    }
    private bool ActionCanMoveUp(object objParam)
    {
      return _viewColumnSort.SelectionCanMoveUp(); ;
    }

    private void ActionMoveDown(object objParams)
    {
      _viewColumnSort.HoldEvents();
      _viewColumnSort.SelectionMoveDown();
      _viewColumnSort.ReleaseEvents();
    }
    private bool ActionCanMoveDown(object objParam)
    {
      return _viewColumnSort.SelectionCanMoveDown();
    }
    #endregion

    #region Internal 
    /// <summary>
    /// While updates are held, any column change just marks a delayed reset; UpdatesRelease then
    /// clears the sort list rather than replaying the changes.
    /// </summary>
    private void _observableSource_ColumnChange(IColumnCollection sender, ColumnChangeEventArgs args)
    {
      if (_holdUpdates)
      {
        _delayedReset = true;
        return;
      }
      switch (args.Change)
      {
        case ColumnChangeType.Name:
          // The name of the column has changed. Need to update the name in our Selected Collection
          ColumnSortItem sortItem;

          // The match is by ID rather than reference, so a sort item still finds its column after
          // a rename.
          sortItem = _viewColumnSort.Find((col) => { return col.SortColumn.ID == sender[args.Index].ID; });
          sortItem?.FireChanged();
          break;

        // These events we don't care about
        case ColumnChangeType.Value: break;
        case ColumnChangeType.Type: break;
        case ColumnChangeType.Width: break;
        case ColumnChangeType.Status: break;

        // The column is read from sender at args.Index: sender holds the columns as they stood
        // before the removal.
        case ColumnChangeType.Removed:
          // Can't sort by a column we don't know anymore
          _viewColumnSort.Remove(sender[args.Index]);
          break;

        case ColumnChangeType.Reset:
          // It could have made things unstable. Just clear ourselves
          _viewColumnSort.Clear();
          break;

        default: break;
      }
    }
    #endregion
    #endregion
  }
}

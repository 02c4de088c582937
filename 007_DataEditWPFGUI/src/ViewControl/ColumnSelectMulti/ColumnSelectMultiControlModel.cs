/*
 * Keeps two column lists built from a bound source column collection: the columns still available
 * and the columns the user has chosen. Setting SourceColumns hands the source to the available
 * list and subscribes to its change event. Replacing the source clears the chosen list first.
 * Commands move columns between the lists or reorder the chosen list, and each wraps its changes
 * in HoldEvents and ReleaseEvents on both lists. Between UpdatesHold and UpdatesRelease, source
 * changes are only flagged, and the release then clears the chosen list once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataEdit.WPFGUI.Model;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataEdit.WPFGUI.ViewControl.ColumnSelectMulti;

public class ColumnSelectMultiControlModel : WelmeLio.Core.Common.NotificationObject
{
    private IColumnCollection _columnsSource;
    
    private readonly bool _selectionOrdered;
    
    private bool _holdUpdates;
    /// <summary>
    /// Set when a source change arrives while updates are held, and consumed by UpdatesRelease.
    /// </summary>
    private bool _delayedReset;

    private string _sourceTitle = "Source Columns";
    private string _selectedTitle = "Selected Columns";

    private readonly ColumnItemCollection _viewColumnSource;
    private readonly ColumnItemCollection _viewColumnSelected;

    private RelayCommand _relayCmdSyncColumns;
    private RelayCommand _relayCmdAddAll;
    private RelayCommand _relayCmdAddColumn;
    private RelayCommand _relayCmdRemoveColumn;
    private RelayCommand _relayCmdRemoveAll;
    
    private RelayCommand _relayCmdMoveUp;
    private RelayCommand _relayCmdMoveDown;

    public ColumnSelectMultiControlModel(bool selectionOrdered)
    {
        _selectionOrdered = selectionOrdered;
        // The available list is always built with true; only the chosen list takes the
        // constructor's ordering flag.
        _viewColumnSource = new ColumnItemCollection(true);
        _viewColumnSelected = new ColumnItemCollection(selectionOrdered);
    }

    public IColumnCollection SourceColumns
    {
        get { return _columnsSource; }
        set
        {
            // Runs when no source is set yet or the new value differs from the current one; with
            // no current source and a null value, neither branch acts.
            if (_columnsSource == null || !_columnsSource.Equals(value))
            {
                if (_columnsSource != null)
                {
                    // Unsubscribing and clearing before the swap keeps old-source events out and
                    // drops chosen columns of the old source.
                    _columnsSource.ColumnChange -= _observableSource_ColumnChange;
                    _viewColumnSelected.Clear();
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

    public string SourceTitle
    {
        get { return _sourceTitle; }           
        set { SetAndNotify(ref _sourceTitle, value); }
    }

    public string SelectedTitle
    {
        get { return _selectedTitle; }
        set { SetAndNotify(ref _selectedTitle, value); }
    }

    public bool SelectionOrdered => _selectionOrdered;
    public bool ShowOrder => _selectionOrdered == false;

    public bool UpdatesHeld => _holdUpdates;

    /// <summary>
    /// True once a sync command has been assigned; the setter below raises this property's change.
    /// </summary>
    public bool CanSyncColumns => _relayCmdSyncColumns != null;
        
    /// <summary>
    /// Returns false when a hold is already active, so a caller can tell whether its own call
    /// started the hold; a new hold discards any stale reset flag.
    /// </summary>
    public bool UpdatesHold()
    {
        if (_holdUpdates)
            return false;
            
        _viewColumnSource.UpdatesHold();
        _holdUpdates = true;
        _delayedReset = false;
        return true;
    }

    public bool UpdatesRelease()
    {
        if (_holdUpdates == false)
            return false;
            
        _viewColumnSource.UpdatesRelease();
        _holdUpdates = false;

        // Changes that arrived during the hold were not applied one by one, so the chosen list is
        // cleared instead, and true tells the caller the selection was dropped.
        if (_delayedReset)
        {
            _delayedReset = false;
            _viewColumnSelected.Clear();
            return true;
        }

        return false;
    }

    public void UpdateSelection(HashSet<uint> columnIDs)
    {
        // A null set leaves both lists untouched; a non-null set requires SourceColumns to be
        // assigned. For example, with source IDs 1, 2, 3 and the set {2}, the chosen list gets [2]
        // and the available list gets [1, 3], both in source order.
        if (columnIDs == null) 
            return;

        _viewColumnSource.Clear();
        _viewColumnSelected.Clear();
            
        for (int i = 0; i < _columnsSource.Count; i++)
        {
            Column column = _columnsSource[i];
            if (columnIDs.Contains(column.ID))
            {
                _viewColumnSelected.Add(column);
                continue;
            }
                
            _viewColumnSource.Add(column);
        }
    }

    public ColumnItemCollection ViewColumnsSource
    {
        get { return _viewColumnSource; }
    }

    public ColumnItemCollection ViewColumnsSelected
    {
        get { return _viewColumnSelected; }
    }
        
        
    public RelayCommand CommandSyncColumns
    {
        get { return _relayCmdSyncColumns; }
        set
        {
            _relayCmdSyncColumns = value;
            RaisePropertyChanged("CanSyncColumns");
        }
    }

        
    /// <summary>
    /// Each command is created on first access and then cached in its field.
    /// </summary>
    public RelayCommand CommandAddAll => _relayCmdAddAll ?? (_relayCmdAddAll = new RelayCommand(ActionAddAll, ActionCanAddAll));
        
    public RelayCommand CommandAddColumn => _relayCmdAddColumn ?? (_relayCmdAddColumn = new RelayCommand(ActionAddColumn, ActionCanAddColumn));
        
    public RelayCommand CommandRemoveColumn => _relayCmdRemoveColumn ?? (_relayCmdRemoveColumn = new RelayCommand(ActionRemoveColumn, ActionCanRemoveColumn));
        
    public RelayCommand CommandRemoveAll => _relayCmdRemoveAll ?? (_relayCmdRemoveAll = new RelayCommand(ActionRemoveAll, ActionCanRemoveAll));
        
    public RelayCommand CommandMoveUp => _relayCmdMoveUp ?? (_relayCmdMoveUp = new RelayCommand(ActionMoveUp, ActionCanMoveUp));
        
    public RelayCommand CommandMoveDown => _relayCmdMoveDown ?? (_relayCmdMoveDown = new RelayCommand(ActionMoveDown, ActionCanMoveDown));

    #region Commands
    private void ActionAddAll(object objParams)
    {
        // Snapshot with ToList, because the loop removes these same columns from the available
        // list.
        List<Column> allColumns = _viewColumnSource.GetAllItems().ToList();

        _viewColumnSelected.HoldEvents();
        _viewColumnSource.HoldEvents();
        foreach (Column column in allColumns)
        {
            _viewColumnSelected.Add(column);
            _viewColumnSource.Remove(column);
            // The column's entry in the chosen list is marked selected, so moved columns arrive
            // highlighted.
            _viewColumnSelected[column].IsSelected = true;
        }
        _viewColumnSelected.ReleaseEvents();
        _viewColumnSource.ReleaseEvents();
    }

    private bool ActionCanAddAll(object objParam)
    {
        return _viewColumnSource.Count > 0;
    }
        

    private void ActionAddColumn(object objParams)
    {
        // Only the columns highlighted in the available list are moved; otherwise this is the same
        // move as ActionAddAll.
        List<Column> selectedColumns = _viewColumnSource.GetSelectedItems().ToList();

        _viewColumnSelected.HoldEvents();
        _viewColumnSource.HoldEvents();
        foreach (Column column in selectedColumns)
        {
            _viewColumnSelected.Add(column);
            _viewColumnSource.Remove(column);
            _viewColumnSelected[column].IsSelected = true;
        }
        _viewColumnSelected.ReleaseEvents();
        _viewColumnSource.ReleaseEvents();
    }
        
    private bool ActionCanAddColumn(object objParam)
    {
        return _viewColumnSource.SelectedCount > 0;
    }

        
    private void ActionRemoveColumn(object objParams)
    {
        // The reverse move: highlighted chosen columns go back to the available list and are
        // marked selected there.
        List<Column> selectedColumns = _viewColumnSelected.GetSelectedItems().ToList();

        _viewColumnSelected.HoldEvents();
        _viewColumnSource.HoldEvents();
        foreach (Column column in selectedColumns)
        {
            _viewColumnSelected.Remove(column);
            _viewColumnSource.Add(column);
            _viewColumnSource[column].IsSelected = true;
        }
        _viewColumnSelected.ReleaseEvents();
        _viewColumnSource.ReleaseEvents();
    }
        
    private bool ActionCanRemoveColumn(object objParam)
    {
        return _viewColumnSelected.SelectedCount > 0;
    }
        
        
    private void ActionRemoveAll(object objParams)
    {
        // Snapshot of every chosen column, taken before the loop empties the chosen list.
        List<Column> allColumns = _viewColumnSelected.GetAllItems().ToList();

        _viewColumnSelected.HoldEvents();
        _viewColumnSource.HoldEvents();
        foreach (Column column in allColumns)
        {
            _viewColumnSelected.Remove(column);
            _viewColumnSource.Add(column);
            _viewColumnSource[column].IsSelected = true;
        }
        _viewColumnSelected.ReleaseEvents();
        _viewColumnSource.ReleaseEvents();
    }
        
    private bool ActionCanRemoveAll(object objParam)
    {
        return _viewColumnSelected.Count > 0;
    }
        
        
    private void ActionMoveUp(object objParams)
    {
        // Both lists are held even though only the chosen list is reordered, matching the other
        // commands.
        _viewColumnSelected.HoldEvents();
        _viewColumnSource.HoldEvents();
        _viewColumnSelected.SelectionMoveUp();
        _viewColumnSelected.ReleaseEvents();
        _viewColumnSource.ReleaseEvents();
    }
        
    private bool ActionCanMoveUp(object objParam)
    {
        return _viewColumnSelected.SelectionCanMoveUp();
    }
        
        
    private void ActionMoveDown(object objParams)
    {
        _viewColumnSelected.HoldEvents();
        _viewColumnSource.HoldEvents();
        _viewColumnSelected.SelectionMoveDown();
        _viewColumnSelected.ReleaseEvents();
        _viewColumnSource.ReleaseEvents();
    }
        
    private bool ActionCanMoveDown(object objParam)
    {
        return _viewColumnSelected.SelectionCanMoveDown();
    }
    #endregion

    #region Events
        
    private void _observableSource_ColumnChange(IColumnCollection sender, ColumnChangeEventArgs args)
    {
        // While updates are held, no change is applied; the flag makes UpdatesRelease clear the
        // chosen list.
        if (_holdUpdates)
        {
            _delayedReset = true;
            return;
        }
            
        switch (args.Change)
        {
            case ColumnChangeType.RemoveAll:
                _viewColumnSelected.Clear();
                break;
                
            case ColumnChangeType.Remove:
                // The column is looked up in the source at the reported index and removed from the
                // chosen list.
                _viewColumnSelected.Remove(sender[args.Index]);
                break;
                
            case ColumnChangeType.Change:
                // FindEntry gives null when the changed column is not in the chosen list, for
                // instance when it is still only on the available side.
                var target = _viewColumnSelected.FindEntry(sender[args.Index]);
                if(target != null)
                    target.FireChanged();
                break;
                
            // These change types leave the chosen list as it is here.
            case ColumnChangeType.Add:
            case ColumnChangeType.Insert:
            case ColumnChangeType.Move:
            case ColumnChangeType.All:
                break;
        }
    }
    #endregion
}

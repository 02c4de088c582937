/*
 * Holds the state behind the two-list column picker. _viewColumnSource lists the columns not yet
 * chosen and _viewColumnSelected the chosen ones, both drawn from an IDataColumnCollection. Each
 * command moves items between the two lists or reorders the chosen list, and wraps its changes in
 * HoldEvents/ReleaseEvents on both collections. UpdateSelection rebuilds both lists so each column
 * lands in exactly one of them. UpdatesHold and UpdatesRelease suspend the source list across a
 * longer operation and are meant to be paired.
 */
using System.Collections.Generic;
using System.Linq;
using DataTools.WPFGUI.Model;
using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataTools.WPFGUI.ViewControl.ColumnSelectMulti
{
    public class ColumnSelectMultiControlModel : NotificationObject
    {
        private string _sourceTitle = @"Source Columns";
        private string _selectedTitle = @"Selected Columns";
        private IDataColumnCollection _columnsSource;
        /// <summary>
        /// Fixed at construction. It is handed to the selected list's collection and inverted for
        /// ShowOrder.
        /// </summary>
        private readonly bool _selectionOrdered;
        private bool _holdUpdates;
        /// <summary>
        /// When set during a hold, this makes UpdatesRelease clear the selected list.
        /// </summary>
        private bool _delayedReset;

        private readonly ColumnItemCollection _viewColumnSource;
        private readonly ColumnItemCollection _viewColumnSelected;

        #region Relay Commands

        private RelayCommand _relayCmdSyncColumns;
        private RelayCommand _relayCmdAddAll;
        private RelayCommand _relayCmdAddColumn;
        private RelayCommand _relayCmdRemoveColumn;
        private RelayCommand _relayCmdRemoveAll;
        private RelayCommand _relayCmdMoveUp;
        private RelayCommand _relayCmdMoveDown;

        #endregion
        
        #region |  Constructors  |

        /// <summary>
        /// Constructor for <see cref="ColumnSelectMultiControlModel"/> objects.
        /// </summary>
        public ColumnSelectMultiControlModel(bool selectionOrdered)
        {
            _selectionOrdered = selectionOrdered;
            // The source list is always built with true. Only the selected list follows the
            // constructor argument.
            _viewColumnSource = new ColumnItemCollection(true);
            _viewColumnSelected = new ColumnItemCollection(selectionOrdered);
        }

        #endregion

        #region |  Public Properties  |

        /// <summary>
        /// Gets or sets the source columns collection that is to be viewed by this view model.
        /// </summary>
        /// <value>
        /// The <see cref="IDataColumnCollection"/> item that represents the columns to view.
        /// </value>
        public IDataColumnCollection SourceColumns
        {
            get { return _columnsSource; }
            set
            {
                // Assigning the same collection again is a no-op, so the current choices are kept.
                if (!Equals(_columnsSource, value))
                {
                    // Replacing or clearing the source first empties the selected list and
                    // detaches the old collection from the source list. Only then is the new one,
                    // if any, attached. This setter raises no property change.
                    if (_columnsSource != null)
                    {
                        _viewColumnSelected.Clear();
                        _viewColumnSource.SourceColumns = null;
                    }
                    _columnsSource = value;
                    if (_columnsSource != null)
                    {
                        _viewColumnSource.SourceColumns = _columnsSource;
                    }
                }
            }
        }

        public string SourceTitle
        {
            get { return _sourceTitle; }
            set { SetAndNotify(ref _sourceTitle, value, nameof(SourceTitle)); }
        }

        public string SelectedTitle
        {
            get { return _selectedTitle; }
            set { SetAndNotify(ref _selectedTitle, value, nameof(SelectedTitle)); }
        }

        public bool SelectionOrdered
        {
            get { return _selectionOrdered; }
        }

        public bool ShowOrder
        {
            get { return !_selectionOrdered; }
        }

        public bool UpdatesHeld
        {
            get { return _holdUpdates; }
        }

        public bool CanSyncColumns
        {
            // True only once CommandSyncColumns has been given a command.
            get { return _relayCmdSyncColumns != null; }
        }

        /// <summary>
        /// Returns true only for the call that actually starts the hold; a second call while held
        /// returns false. The caller that got true owns the matching UpdatesRelease.
        /// </summary>
        public bool UpdatesHold()
        {
            if (!_holdUpdates)
            {
                _viewColumnSource.UpdatesHold();
                _holdUpdates = true;
                _delayedReset = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only when a pending reset caused the selected list to be cleared. Releasing
        /// when nothing is held does nothing and returns false.
        /// </summary>
        public bool UpdatesRelease()
        {
            if (_holdUpdates)
            {
                _viewColumnSource.UpdatesRelease();
                _holdUpdates = false;
                if (_delayedReset)
                {
                    _delayedReset = false;
                    _viewColumnSelected.Clear();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A null set is ignored and both lists stay as they are. Otherwise both lists are rebuilt
        /// in the order of SourceColumns, which must already be set. Example: IDs 1, 2, 3 with the
        /// set {2} give source [1, 3] and selected [2].
        /// </summary>
        public void UpdateSelection(HashSet<uint> columnIDs)
        {
            if (columnIDs == null)
            {
                return;
            }
            var index = 0;
            _viewColumnSource.Clear();
            _viewColumnSelected.Clear();
            for (; index < _columnsSource.Count; index++)
            {
                var column = _columnsSource[index];
                if (columnIDs.Contains(column.ID))
                {
                    _viewColumnSelected.Add(column);
                }
                else
                {
                    _viewColumnSource.Add(column);
                }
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
                // Assigning null turns syncing off. The notification lets bindings on
                // CanSyncColumns refresh.
                _relayCmdSyncColumns = value;
                RaisePropertyChanged("CanSyncColumns");
            }
        }

        public RelayCommand CommandAddAll
        {
            // Each command is created on first access and then reused. Its can-execute check is
            // the matching ActionCan method.
            get { return _relayCmdAddAll ?? (_relayCmdAddAll = new RelayCommand(ActionAddAll, ActionCanAddAll)); }
        }

        public RelayCommand CommandAddColumn
        {
            get { return _relayCmdAddColumn ?? (_relayCmdAddColumn = new RelayCommand(ActionAddColumn, ActionCanAddColumn)); }
        }

        public RelayCommand CommandRemoveColumn
        {
            get { return _relayCmdRemoveColumn ?? (_relayCmdRemoveColumn = new RelayCommand(ActionRemoveColumn, ActionCanRemoveColumn)); }
        }

        public RelayCommand CommandRemoveAll
        {
            get { return _relayCmdRemoveAll ?? (_relayCmdRemoveAll = new RelayCommand(ActionRemoveAll, ActionCanRemoveAll)); }
        }

        public RelayCommand CommandMoveUp
        {
            get { return _relayCmdMoveUp ?? (_relayCmdMoveUp = new RelayCommand(ActionMoveUp, ActionCanMoveUp)); }
        }

        public RelayCommand CommandMoveDown
        {
            get { return _relayCmdMoveDown ?? (_relayCmdMoveDown = new RelayCommand(ActionMoveDown, ActionCanMoveDown)); }
        }

        #endregion

        #region Command Actions

        private void ActionAddAll(object objParams)
        {
            // Snapshotted with ToList because the loop removes items from _viewColumnSource while
            // going through them.
            var colItems = _viewColumnSource.GetAllItems().ToList();
            // Events on both collections are held for the whole batch and released together after
            // it.
            _viewColumnSelected.HoldEvents();
            _viewColumnSource.HoldEvents();
            foreach (var colItem in colItems)
            {
                _viewColumnSelected.Add(colItem); //Performance Comment: OK, not selection as selection has to be unselected anyway (add over select)
                _viewColumnSource.Remove(colItem);
                // The moved item is looked up by the item indexer in the destination list and
                // marked selected there, so this must come after Add.
                _viewColumnSelected[colItem].IsSelected = true;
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
            // Only the items selected in the source list move. They follow the same hold, move and
            // mark-selected steps as ActionAddAll.
            var colItems = _viewColumnSource.GetSelectedItems().ToList();
            _viewColumnSelected.HoldEvents();
            _viewColumnSource.HoldEvents();
            foreach (var colItem in colItems)
            {
                _viewColumnSelected.Add(colItem);
                _viewColumnSource.Remove(colItem);
                _viewColumnSelected[colItem].IsSelected = true;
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
            // Mirrors ActionAddColumn: the selected items go back to the source list and are
            // marked selected there.
            var colItems = _viewColumnSelected.GetSelectedItems().ToList();
            _viewColumnSelected.HoldEvents();
            _viewColumnSource.HoldEvents();
            foreach (var colItem in colItems)
            {
                _viewColumnSelected.Remove(colItem);
                _viewColumnSource.Add(colItem);
                _viewColumnSource[colItem].IsSelected = true;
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
            // Snapshot of every chosen item, taken because the loop removes items from
            // _viewColumnSelected while going through them.
            var colItems = _viewColumnSelected.GetAllItems().ToList();
            _viewColumnSelected.HoldEvents();
            _viewColumnSource.HoldEvents();
            foreach (var colItem in colItems)
            {
                _viewColumnSelected.Remove(colItem);
                _viewColumnSource.Add(colItem);
                _viewColumnSource[colItem].IsSelected = true;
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
            // Reordering touches only the selected list, yet both collections are held, as in the
            // other actions.
            _viewColumnSelected.HoldEvents();
            _viewColumnSource.HoldEvents();
            _viewColumnSelected.SelectionMoveUp();
            _viewColumnSelected.ReleaseEvents();
            _viewColumnSource.ReleaseEvents();
        }

        private bool ActionCanMoveUp(object objParam)
        {
            // Whether Move Up is enabled is left entirely to the selected collection's
            // SelectionCanMoveUp.
            return _viewColumnSelected.SelectionCanMoveUp();
        }

        private void ActionMoveDown(object objParams)
        {
            _viewColumnSelected.HoldEvents();
            _viewColumnSource.HoldEvents();
            // The selected list's SelectionMoveDown does the reordering; its enablement comes from
            // SelectionCanMoveDown.
            _viewColumnSelected.SelectionMoveDown();
            _viewColumnSelected.ReleaseEvents();
            _viewColumnSource.ReleaseEvents();
        }

        private bool ActionCanMoveDown(object objParam)
        {
            return _viewColumnSelected.SelectionCanMoveDown();
        }

        #endregion
    }
}

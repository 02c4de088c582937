/*
 * Backs a two-list mapping editor: a list of external source paths and an ordered list of mapped
 * rows, each pairing a path with a column. Commands copy source paths into the mapped list, remove
 * rows and reorder the selection. Each command wraps its work in HoldEvents and ReleaseEvents
 * calls on both collections. A column collection assigned to SourceColumns is watched, so index
 * changes refresh a row's name and removed columns drop their rows. Between UpdatesHold and
 * UpdatesRelease, column changes are not applied one by one; any change marks the map stale, and
 * the release clears it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using WelmeLio.Core.Common;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events;
using WelmeLio.Core.MVVM.Helper;
using DataEdit.WPFGUI.ViewControl.ColumnMapExternal.Model;

namespace DataEdit.WPFGUI.ViewControl.ColumnMapExternal
{
    public class ColumnMapExternalControlModel : NotificationObject
    {
        /// <summary>
        /// Column set whose ColumnChange events drive updates to the mapped list; the handler is
        /// attached only while a collection is assigned.
        /// </summary>
        private IColumnCollection
                            _columnsSource          = null;
        /// <summary>
        /// True between a successful UpdatesHold and the next UpdatesRelease; while set, column
        /// changes only mark _delayedReset.
        /// </summary>
        private bool        _holdUpdates            = false;
        /// <summary>
        /// Records that at least one column change arrived during the current hold, so
        /// UpdatesRelease clears the mapped list rather than replaying those changes.
        /// </summary>
        private bool        _delayedReset           = false;
        private string      _sourceTitle            = "Source Paths";
        private string      _selectedTitle          = "Mapped Columns";

        /// <summary>
        /// Both collections are created here and the fields are readonly, so commands and the
        /// column handler use them without null checks.
        /// </summary>
        public ColumnMapExternalControlModel()
        {
            _viewMapSource = new ExternalItemCollection();
            _viewMapSelected = new ColumnMapItemCollection();
        }

        public IColumnCollection SourceColumns
        {
            get => _columnsSource;
            set
            {
                // Assigning the same collection again does nothing, so the mapped list is kept and
                // the handler is not attached twice.
                if (!object.Equals(_columnsSource, value))
                {
                    // Mapped rows refer to columns of the old collection, so switching away
                    // detaches the handler and drops every row; the first assignment from null
                    // clears nothing.
                    if (_columnsSource != null)
                    {
                        _columnsSource.ColumnChange -= _observableSource_ColumnChange;
                        _viewMapSelected.Clear();
                    }

                    _columnsSource = value;

                    if (_columnsSource != null)
                    {
                        _columnsSource.ColumnChange += _observableSource_ColumnChange;
                    }
                }
            }
        }

        public string SourceTitle
        {
            get => _sourceTitle;
            set => SetAndNotify(ref _sourceTitle, value, () => SourceTitle);
        }

        public string SelectedTitle
        {
            get => _selectedTitle;
            set => SetAndNotify(ref _selectedTitle, value, () => SelectedTitle);
        }

        public bool UpdatesHeld => _holdUpdates;

        /// <summary>
        /// Starts a hold and returns true; if a hold is already active it returns false and changes
        /// nothing, so holds do not nest: two UpdatesHold calls followed by one UpdatesRelease end
        /// the hold.
        /// </summary>
        public bool UpdatesHold()
        {
            if (_holdUpdates)
            {
                return false;
            }

            _holdUpdates = true;
            _delayedReset = false;

            return true;
        }

        /// <summary>
        /// Ends a hold and returns true only when column changes arrived during it and the mapped
        /// list was therefore cleared; it returns false when nothing was held or nothing changed.
        /// </summary>
        public bool UpdatesRelease()
        {
            if (!_holdUpdates)
            {
                return false;
            }

            _holdUpdates = false;
            if (_delayedReset)
            {
                _delayedReset = false;
                _viewMapSelected.Clear();

                return true;
            }

            return false;
        }

        public ExternalItemCollection ViewMapSource => _viewMapSource;

        public ColumnMapItemCollection ViewMapSelected => _viewMapSelected;

        private RelayCommand        _relayCmdAddEmpty = null;
        private RelayCommand        _relayCmdAddAll = null;
        private RelayCommand        _relayCmdAddColumn = null;
        private RelayCommand        _relayCmdRemoveColumn = null;
        private RelayCommand        _relayCmdRemoveAll = null;
        private RelayCommand        _relayCmdMoveUp = null;
        private RelayCommand        _relayCmdMoveDown = null;

        /// <summary>
        /// Each command is created on first access and then cached, so every read returns the same
        /// instance.
        /// </summary>
        public RelayCommand CommandAddEmpty => _relayCmdAddEmpty ?? (_relayCmdAddEmpty = new RelayCommand(o => ActionAddEmpty(o), (o) => ActionCanAddEmpty(o)));
        public RelayCommand CommandAddAll => _relayCmdAddAll ?? (_relayCmdAddAll = new RelayCommand(o => ActionAddAll(o), (o) => ActionCanAddAll(o)));
        public RelayCommand CommandAddColumn => _relayCmdAddColumn ?? (_relayCmdAddColumn = new RelayCommand(o => ActionAddColumn(o), (o) => ActionCanAddColumn(o)));
        public RelayCommand CommandRemoveColumn => _relayCmdRemoveColumn ?? (_relayCmdRemoveColumn = new RelayCommand(o => ActionRemoveColumn(o), (o) => ActionCanRemoveColumn(o)));
        public RelayCommand CommandRemoveAll => _relayCmdRemoveAll ?? (_relayCmdRemoveAll = new RelayCommand(o => ActionRemoveAll(o), (o) => ActionCanRemoveAll(o)));
        public RelayCommand CommandMoveUp => _relayCmdMoveUp ?? (_relayCmdMoveUp = new RelayCommand(o => ActionMoveUp(o), (o) => ActionCanMoveUp(o)));
        public RelayCommand CommandMoveDown => _relayCmdMoveDown ?? (_relayCmdMoveDown = new RelayCommand(o => ActionMoveDown(o), (o) => ActionCanMoveDown(o)));

        /// <summary>
        /// Adds a row with an empty path. Add skips paths already present, so a second click adds
        /// nothing while an empty-path row remains; once that row's path is edited, another empty
        /// row can be added.
        /// </summary>
        private void ActionAddEmpty(object objParams)
        {
            _viewMapSelected.Add(new ExternalItem());
        }

        private bool ActionCanAddEmpty(object objParam)
        {
            return true;
        }

        /// <summary>
        /// Copies every source path into the mapped list; the command is enabled only when the
        /// source list has at least one item.
        /// </summary>
        private void ActionAddAll(object objParams)
        {
            var list = _viewMapSource.GetAllItems().ToList();

            _viewMapSelected.HoldEvents();
            _viewMapSource.HoldEvents();

            // Paths already mapped are not duplicated, but the indexer finds each path's row
            // again, so after adding paths A and B both rows are selected, whether new or
            // existing.
            foreach ( var item in list)
            {
                _viewMapSelected.Add(item);
                _viewMapSelected[item].IsSelected = true;
            }

            _viewMapSelected.ReleaseEvents();
            _viewMapSource.ReleaseEvents();
        }

        private bool ActionCanAddAll(object objParam)
        {
            return _viewMapSource.Count > 0;
        }

        /// <summary>
        /// Same as ActionAddAll but limited to the source rows currently selected; the command is
        /// enabled only when at least one is selected.
        /// </summary>
        private void ActionAddColumn(object objParams)
        {
            var list = _viewMapSource.GetSelectedItems().ToList();

            _viewMapSelected.HoldEvents();
            _viewMapSource.HoldEvents();

            foreach (var item in list)
            {
                _viewMapSelected.Add(item);
                _viewMapSelected[item].IsSelected = true;
            }

            _viewMapSelected.ReleaseEvents();
            _viewMapSource.ReleaseEvents();
        }

        private bool ActionCanAddColumn(object objParam)
        {
            return _viewMapSource.SelectedCount > 0;
        }

        private void ActionRemoveColumn(object objParams)
        {
            // The selection is copied to a list first, because removing rows changes the
            // collection that would otherwise be enumerated.
            var list = _viewMapSelected.GetSelectedItems().ToList();

            _viewMapSelected.HoldEvents();
            _viewMapSource.HoldEvents();

            foreach (var mapItem in list)
            {
                _viewMapSelected.Remove(mapItem);
            }

            _viewMapSelected.ReleaseEvents();
            _viewMapSource.ReleaseEvents();
        }

        private bool ActionCanRemoveColumn(object objParam)
        {
            return _viewMapSelected.SelectedCount > 0;
        }

        /// <summary>
        /// Like ActionRemoveColumn but over every row; the command is enabled only when the mapped
        /// list is not empty.
        /// </summary>
        private void ActionRemoveAll(object objParams)
        {
            var list = _viewMapSelected.GetAllItems().ToList();

            _viewMapSelected.HoldEvents();
            _viewMapSource.HoldEvents();

            foreach (var mapItem in list)
            {
                _viewMapSelected.Remove(mapItem);
            }

            _viewMapSelected.ReleaseEvents();
            _viewMapSource.ReleaseEvents();
        }

        private bool ActionCanRemoveAll(object objParam)
        {
            return _viewMapSelected.Count > 0;
        }

        /// <summary>
        /// Moves the selected mapped rows up one step; SelectionCanMoveUp decides whether that is
        /// possible and also drives whether the command is enabled.
        /// </summary>
        private void ActionMoveUp(object objParams)
        {
            _viewMapSelected.HoldEvents();
            _viewMapSource.HoldEvents();

            _viewMapSelected.SelectionMoveUp();

            _viewMapSelected.ReleaseEvents();
            _viewMapSource.ReleaseEvents();
        }

        private bool ActionCanMoveUp(object objParam)
        {
            return _viewMapSelected.SelectionCanMoveUp();
        }

        /// <summary>
        /// Mirror of ActionMoveUp, moving the selection down; SelectionCanMoveDown gates it.
        /// </summary>
        private void ActionMoveDown(object objParams)
        {
            _viewMapSelected.HoldEvents();
            _viewMapSource.HoldEvents();

            _viewMapSelected.SelectionMoveDown();

            _viewMapSelected.ReleaseEvents();
            _viewMapSource.ReleaseEvents();
        }

        private bool ActionCanMoveDown(object objParam)
        {
            return _viewMapSelected.SelectionCanMoveDown();
        }

        /// <summary>
        /// Applies one column change to the mapped list, or only notes it while updates are held.
        /// During a hold every change type sets the pending reset, even those ignored below,
        /// because changes are not queued and the list is cleared in full on release.
        /// </summary>
        private void _observableSource_ColumnChange(IColumnCollection sender, ColumnChangeEventArgs args)
        {
            if (_holdUpdates)
            {
                _delayedReset = true;
            }
            else
            {
                // Change types other than these three leave the mapped list unchanged.
                switch (args.Change)
                {
                    case ColumnChangeType.Index:
                        // The column at the reported index is looked up, and the first row mapped
                        // to it by column ID raises a DisplayName change; a column with no row
                        // does nothing.
                        _viewMapSelected.FindEntry(sender[args.Index])?.FireChanged();
                        break;
                    case ColumnChangeType.Remove:
                        // Every row mapped to the removed column is dropped, matched by column ID,
                        // not only the first.
                        _viewMapSelected.Remove(sender[args.Index]);
                        break;
                    case ColumnChangeType.Clear:
                        _viewMapSelected.Clear();
                        break;
                }
            }
        }


        /// <summary>
        /// Source paths offered for picking, as ExternalItem objects.
        /// </summary>
        private readonly ExternalItemCollection _viewMapSource;
        /// <summary>
        /// Ordered mapping rows that the commands edit and that column changes prune.
        /// </summary>
        private readonly ColumnMapItemCollection _viewMapSelected;
    }
}

/*
 * View model for building pivot groups from a table's columns: one collection shows the source
 * columns, and another holds the pivot groups, each with its own list of pivot columns and tags.
 * Assigning SourceColumns binds the source view and subscribes to the table's ColumnChange event.
 * Column changes are passed on to the group collection at once, or, while updates are held, only
 * noted and then handled by a single purge on release. The commands act on whichever collection
 * ResolveTargetGroup or ResolveCurrentCollection picks from the current selection. GetPivotGroups
 * turns the valid groups into ColumnPivotGroup records.
 */
using System.Linq;

using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using DataEdit.Engine.Actions.Model;
using DataEdit.WPFGUI.Model;
using WelmeLio.Core.MVVM.ViewModelList.Interface;
using DataEdit.WPFGUI.ViewControl.ColumnSelectPivot.Model;

namespace DataEdit.WPFGUI.ViewControl.ColumnSelectPivot
{
    public class ColumnSelectPivotControlModel : NotificationObject
    {
        private IColumnCollection _columnsSource;
        private string _sourceTitle = "Source Columns";
        private string _selectedTitle = "Selected Columns";
        private bool _holdUpdates;
        /// <summary>
        /// Set when a column change arrives during a hold; read and cleared by UpdatesRelease.
        /// </summary>
        private bool _delayedReset;

        private readonly ColumnItemCollection _viewColumnSource;
        private readonly PivotItemGroupCollection _viewColumnSelected = new PivotItemGroupCollection(rule => new ItemSelect<PivotItemGroup>(rule));

        public ColumnSelectPivotControlModel()
        {
            _viewColumnSource = new ColumnItemCollection(true);
        }

        #region ViewModel Members

        public IColumnCollection SourceColumns
        {
            get { return _columnsSource; }
            set
            {
                // Assigning the same collection again returns early, so the handler is never
                // subscribed twice.
                if (Equals(_columnsSource, value)) return;

                // The old source is detached first: its event handler is removed and all groups
                // are cleared, so no group keeps items from a table that is no longer shown.
                if (_columnsSource != null)
                {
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

        public bool UpdatesHeld => _holdUpdates;

        /// <summary>
        /// Not nested: a second hold returns false and changes nothing, and one release ends the
        /// hold. The flag starts fresh with each hold.
        /// </summary>
        public bool UpdatesHold()
        {
            if (_holdUpdates) return false;

            _viewColumnSource.UpdatesHold();
            _holdUpdates = true;
            _delayedReset = false;
            return true;
        }

        /// <summary>
        /// Returns true only when a column change was noted during the hold; instead of replaying
        /// those changes one by one, the groups are purged against the current source in one call.
        /// </summary>
        public bool UpdatesRelease()
        {
            if (!_holdUpdates) return false;

            _viewColumnSource.UpdatesRelease();
            _holdUpdates = false;
            if (_delayedReset)
            {
                _delayedReset = false;
                _viewColumnSelected._PurgeColumns(_columnsSource);
                return true;
            }
            return false;
        }


        public ColumnItemCollection ViewColumnsSource
        {
            get { return _viewColumnSource; }
        }

        public PivotItemGroupCollection ViewColumnsSelected
        {
            get { return _viewColumnSelected; }
        }
        #endregion

        #region Interface Command's

        private RelayCommand _relayCmdAddGroup;
        private RelayCommand _relayCmdAddColumn;
        private RelayCommand _relayCmdRemove;
        private RelayCommand _relayCmdMoveUp;
        private RelayCommand _relayCmdMoveDown;

        #region Operations

        public RelayCommand CommandAddGroup
        {
            get { return _relayCmdAddGroup ?? (_relayCmdAddGroup = new RelayCommand(ActionAddGroup, ActionCanAddGroup)); }
        }

        public RelayCommand CommandAddColumn
        {
            get { return _relayCmdAddColumn ?? (_relayCmdAddColumn = new RelayCommand(ActionAddColumn, ActionCanAddColumn)); }
        }

        public RelayCommand CommandRemove
        {
            get { return _relayCmdRemove ?? (_relayCmdRemove = new RelayCommand(ActionRemove, ActionCanRemove)); }
        }

        public RelayCommand CommandMoveUp
        {
            get { return _relayCmdMoveUp ?? (_relayCmdMoveUp = new RelayCommand(ActionMoveUp, ActionCanMoveUp)); }
        }

        public RelayCommand CommandMoveDown
        {
            get { return _relayCmdMoveDown ?? (_relayCmdMoveDown = new RelayCommand(ActionMoveDown, ActionCanMoveDown)); }
        }

        /// <summary>
        /// Keeps only groups whose column list passes AreValid, and within each group only items
        /// whose IsValid holds, so a tag item with an empty name is dropped from the result.
        /// </summary>
        public ColumnPivotGroup[] GetPivotGroups()
        {
            return _viewColumnSelected.Where(grp => grp.Model.PivotColumns.AreValid()).Select(grp => new ColumnPivotGroup()
            {
                Name = grp.Model.NewName,
                Sources = grp.Model.PivotColumns.Where(pvt => pvt.Model.IsValid()).Select(piv => new ColumnPivotSource()
                {
                    Column = piv.Model.PivotColumn,
                    Tag = piv.Model.TagName
                }).ToArray()
            }).ToArray();
        }

        /// <summary>
        /// Uses the same group filter as GetPivotGroups, so it is true exactly when that array
        /// would be non-empty.
        /// </summary>
        public bool CanPivot()
        {
            return _viewColumnSelected.Any(grp => grp.Model.PivotColumns.AreValid());
        }

        private void ActionAddGroup(object objParam)
        {
            // AddNew may return null, in which case the source selection is left as it is.
            PivotItemGroup newGroup = _viewColumnSelected.AddNew();

            if (newGroup != null)
            {
                // Every selected source column goes into the new group, and the source selection
                // is then cleared.
                foreach (Column col in _viewColumnSource.GetSelectedItems().ToList())
                {
                    newGroup.PivotColumns.AddColumn(col);
                }
                _viewColumnSource.SelectAllItems(false);
            }
        }

        private bool ActionCanAddGroup(object objParam)
        {
            return true;
        }

        private void ActionAddColumn(object objParam)
        {
            // The command parameter chooses the action: "column" or "tag"; with a missing
            // parameter, the empty-string default matches neither case and nothing happens.
            string objType = objParam.GetParameter(string.Empty);
            PivotItemColumnCollection itemCollection = ResolveTargetGroup();

            if (itemCollection == null) return;

            switch (objType)
            {
                case "column":
                {
                    foreach (Column col in _viewColumnSource.GetSelectedItems().ToList())
                    {
                        itemCollection.AddColumn(col);
                        // Each added column is looked up by its Column in the target list and
                        // marked selected there.
                        itemCollection[col].IsSelected = true;
                    }

                    _viewColumnSource.SelectAllItems(false);
                    break;
                }
                case "tag":
                {
                    itemCollection.AddNew();
                    break;
                }
            }
        }

        /// <summary>
        /// Mirrors ActionAddColumn: false with no target group, "column" requires at least one
        /// selected source column, "tag" is always allowed, and any other parameter is refused.
        /// </summary>
        private bool ActionCanAddColumn(object objParam)
        {
            string objType = objParam.GetParameter(string.Empty);

            PivotItemColumnCollection itemCollection = ResolveTargetGroup();

            if (itemCollection == null) return false;

            switch (objType)
            {
                case "column":
                {
                    return _viewColumnSource.SelectedCount > 0;
                }

                case "tag":
                {
                    return true;
                }
            }

            return false;
        }

        private void ActionRemove(object objParam)
        {
            IBoundItemCollectionSelect itemCollection = ResolveCurrentCollection();

            if (itemCollection == null) return;

            // Removes from the last index to the first. If the indexes are ascending, say 1 and 3,
            // index 3 goes first and index 1 still points at the right item; going forward would
            // shift item 3 to 2. IndexInRange skips any index that no longer fits.
            int[] selectIndexes = itemCollection.GetSelectedIndexes(true).ToArray();

            for (int idx = selectIndexes.Length - 1; idx >= 0; idx--)
            {
                if (itemCollection.IndexInRange(selectIndexes[idx]))
                {
                    itemCollection.RemoveAt(selectIndexes[idx]);
                }
            }
        }

        private bool ActionCanRemove(object objParam)
        {
            IBoundItemCollectionSelect itemCollection = ResolveCurrentCollection();

            return (itemCollection != null) && (itemCollection.SelectedCount > 0);
        }

        private void ActionMoveUp(object objParam)
        {
            IBoundItemCollectionSelect itemCollection = ResolveCurrentCollection();

            itemCollection?.SelectionMoveUp();
        }

        private bool ActionCanMoveUp(object objParam)
        {
            IBoundItemCollectionSelect itemCollection = ResolveCurrentCollection();

            return (itemCollection != null) && itemCollection.SelectionCanMoveUp();
        }

        private void ActionMoveDown(object objParam)
        {
            IBoundItemCollectionSelect itemCollection = ResolveCurrentCollection();

            itemCollection?.SelectionMoveDown();
        }

        private bool ActionCanMoveDown(object objParam)
        {
            IBoundItemCollectionSelect itemCollection = ResolveCurrentCollection();

            return (itemCollection != null) && itemCollection.SelectionCanMoveDown();
        }
        #endregion
        #endregion

        #region Events Handling

        /// <summary>
        /// Raised by the source collection; while a hold is active, only the deferred-reset flag is
        /// set.
        /// </summary>
        private void _observableSource_ColumnChange(IColumnCollection sender, ColumnChangeEventArgs args)
        {
            if (_holdUpdates)
            {
                _delayedReset = true;
                return;
            }

            _viewColumnSelected._Relay_SourceColumnChange(sender, args);
        }
        #endregion

        #region Private Helper

        /// <summary>
        /// Exactly one selected group gives that group's column list. With zero or several groups
        /// selected, the first group holding any selected column or tag is used instead; for
        /// example, with groups A and B selected and a column selected in B, B's list is returned.
        /// Null when nothing matches.
        /// </summary>
        private PivotItemColumnCollection ResolveTargetGroup()
        {
            if (_viewColumnSelected.SelectedCount == 1)
            {
                return _viewColumnSelected.FirstSelectedEntry()?.Model.PivotColumns;
            }
            else
            {
                return _viewColumnSelected.Select(piv => piv.Model.PivotColumns).FirstOrDefault(piv => piv.SelectedCount > 0);
            }
        }

        /// <summary>
        /// Groups take priority: if any group is selected, remove and move act on the groups even
        /// when columns are also selected. Otherwise the first column list with a selection is
        /// used, or null.
        /// </summary>
        private IBoundItemCollectionSelect ResolveCurrentCollection()
        {
            if (_viewColumnSelected.SelectedCount > 0)
            {
                return _viewColumnSelected;
            }

            return _viewColumnSelected.Select(piv => piv.Model.PivotColumns).FirstOrDefault(piv => piv.SelectedCount > 0);
        }

        #endregion
    }
}

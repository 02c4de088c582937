/*
 * Models pivot groups, each holding a PivotItemColumnCollection, inside a PivotItemGroupCollection
 * that owns them. A group subscribes to its columns' events only while it has an owner, and relays
 * column selection up to that owner. The owner keeps one selection across the whole tree: choosing
 * a group clears every column selection, and choosing a column clears the group selection and the
 * column selections of other groups, with _updatingSelection stopping the two paths from feeding
 * each other. It also trims pivot columns when the source column set changes and counts edits for
 * change tracking.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;
using WelmeLio.Core.MVVM.ViewModelList.Events;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataEdit.WPFGUI.ViewControl.ColumnSelectPivot.Model
{
    public class PivotItemGroup : NotificationObject
    {
        private PivotItemGroupCollection _owner;
        private string _newName;
        private readonly PivotItemColumnCollection _pivotColumns;

        public PivotItemGroup()
        {
            // Default display name given to every new group.
            _newName = "New Group Column";
            _pivotColumns =
                new PivotItemColumnCollection(this, rule => new ItemSelect<PivotItemColumn>(rule));
        }

        public string NewName
        {
            get => _newName;
            set
            {
                // SetAndNotify returning true means the value differed, so setting the same name
                // twice adds nothing to the owner's change count, and a group without an owner
                // counts nothing.
                if (SetAndNotify(ref _newName, value))
                {
                    _owner?._IncChangeCount();
                }
            }
        }

        public PivotItemColumnCollection PivotColumns
        {
            get { return _pivotColumns; }
        }

        public PivotItemGroupCollection Owner
        {
            get => _owner;
            internal set
            {
                // Handlers are removed before reassigning so they are never attached twice, and
                // attached only for a non-null owner, which the selection relay dereferences.
                if (_owner != null)
                {
                    _pivotColumns.CollectionChanged -= _pivotColumns_CollectionChanged;
                    _pivotColumns.SelectionChanged -= _pivotColumns_SelectionChanged;
                }

                _owner = value;

                if (_owner != null)
                {
                    _pivotColumns.CollectionChanged += _pivotColumns_CollectionChanged;
                    _pivotColumns.SelectionChanged += _pivotColumns_SelectionChanged;
                }
            }
        }

        internal void _ClearSelection()
        {
            _pivotColumns.SelectAllItems(false);
        }

        private void _pivotColumns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Do nothing.
        }

        private void _pivotColumns_SelectionChanged(BoundItemCollection<PivotItemColumn, ItemSelect<PivotItemColumn>> sender,
            BoundSelectChangeEventArgs<PivotItemColumn> args)
        {
            // Forwards the column-level selection change to the owning collection.
            _owner._Relay_PivotItem_SelectionChanged(sender, args);
        }
    }

    public class PivotItemGroupCollection : BoundItemCollectionSelect<PivotItemGroup, ItemSelect<PivotItemGroup>>
    {
        /// <summary>
        /// Reentrancy guard shared by OnSelectionChanged and the column relay; while set, both
        /// return at once.
        /// </summary>
        private bool _updatingSelection;

        public PivotItemGroupCollection(Func<PivotItemGroup, ItemSelect<PivotItemGroup>> funcCreateDest) : base(funcCreateDest)
        {
        }

        public void ResetChanged()
        {
            ChangeCount = 0;
        }

        internal bool HasChanged()
        {
            return ChangeCount > 0;
        }

        #region Collection Modification functions

        public PivotItemGroup AddNew()
        {
            var result = new PivotItemGroup();
            // OnItemAdded sets the group's Owner during this Add, so the returned group is already
            // attached.
            Add(result);

            return result;
        }

        protected override void OnItemAdded(ItemSelect<PivotItemGroup> tModelView)
        {
            tModelView.Model.Owner = this;
            base.OnItemAdded(tModelView);
        }

        protected override void OnItemRemoving(ItemSelect<PivotItemGroup> tModelView)
        {
            tModelView.Model.Owner = null;
            base.OnItemRemoving(tModelView);
        }

        protected override void OnListClearing()
        {
            // Detaching each owner unhooks the group's column event handlers before the base clear
            // runs.
            for (var intRow = 0; intRow < Count; intRow++)
            {
                this[intRow].Model.Owner = null;
            }

            base.OnListClearing();
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction)
        {
            // As in the column collection, each overload passes only its allowed action kinds and
            // throws on others.
            if (changeAction != NotifyCollectionChangedAction.Reset)
            {
                throw new AccessViolationException();
            }

            base.OnCollectionChanged(changeAction);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction,
            ItemSelect<PivotItemGroup> value, int intIndex)
        {
            if (changeAction != NotifyCollectionChangedAction.Add
                && changeAction != NotifyCollectionChangedAction.Remove)
            {
                throw new AccessViolationException();
            }

            base.OnCollectionChanged(changeAction, value, intIndex);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction,
            ItemSelect<PivotItemGroup> value, int intIndex, int oldIndex)
        {
            if (changeAction != NotifyCollectionChangedAction.Move)
            {
                throw new AccessViolationException();
            }

            base.OnCollectionChanged(changeAction, value, intIndex, oldIndex);
        }

        #endregion

        #region Collection Selection function

        protected override void OnSelectionChanged(ItemSelect<PivotItemGroup> item)
        {
            // When the guard is set this returns before base.OnSelectionChanged, so a group
            // selection change made by the column relay is not reported further.
            if (_updatingSelection) return;
            _updatingSelection = true;
            
            foreach (var valGroup in this)
            {
                // Selecting a group clears column selections in all groups, including the selected
                // one.
                valGroup.Model.PivotColumns.SelectAllItems(false);
            }

            _updatingSelection = false;

            base.OnSelectionChanged(item);
        }

        #endregion

        internal void _PurgeColumns(IColumnCollection sender)
        {
            foreach (var valGroup in this)
            {
                // Keeps tag entries and entries whose column still exists: with source columns A
                // only, a group holding A, B and a tag keeps A and the tag and drops B.
                valGroup.Model.PivotColumns.RemoveAll(pvt => !pvt.IsTag && !sender.Contains(pvt.PivotColumn));
            }
        }

        internal void _Relay_SourceColumnChange(IColumnCollection sender, ColumnChangeEventArgs args)
        {
            foreach (var groupItem in this)
            {
                var pivotColumns = groupItem.Model.PivotColumns;
                switch (args.Change)
                {
                    case ColumnChangeType.ElementChange:
                    {
                        // Matches by column ID against the column now at args.Index and fires a
                        // change on the pivot entry, if any group holds it.
                        var changed = pivotColumns
                            .Find(col => !col.IsTag && col.PivotColumn.ID == sender[args.Index].ID);

                        changed?.FireChanged();
                        break;
                    }
                    case ColumnChangeType.Removed:
                        // Uses the Column found at args.Index in the source to remove matching
                        // entries.
                        pivotColumns.Remove(sender[args.Index]);
                        break;
                    case ColumnChangeType.Reset:
                        // A reset trims every group exactly as _PurgeColumns does.
                        pivotColumns.RemoveAll(pvt => !pvt.IsTag && !sender.Contains(pvt.PivotColumn));
                        break;
                    // Added source columns are not put into any group automatically.
                    case ColumnChangeType.Added:
                    default:
                        break;
                }
            }
        }

        public void _Relay_PivotItem_SelectionChanged(BoundItemCollection<PivotItemColumn, ItemSelect<PivotItemColumn>> sender,
            BoundSelectChangeEventArgs<PivotItemColumn> args)
        {
            if (_updatingSelection) return;
            _updatingSelection = true;
            // Clears the group selection so that only column selections remain.
            SelectAllItems(false);
            
            foreach (var groupItem in this)
            {
                var pivotColumns = groupItem.Model.PivotColumns;

                // Reference comparison: the group whose columns raised the event keeps its
                // selection; every other group's columns are cleared.
                if ((object)sender != pivotColumns)
                {
                    groupItem.Model.PivotColumns.SelectAllItems(false);
                }
            }

            // Cleared only here at the end, so any selection events raised by the clears above
            // return early rather than relaying again.
            _updatingSelection = false;
        }

        internal void _IncChangeCount()
        {
            ChangeCount++;
        }
    }
}

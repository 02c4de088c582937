/*
 * Holds the pivot columns of one group, each wrapped in an ItemSelect for selection. Added items
 * get this collection as Owner and lose it on removal or clear, and the overridden change
 * notifications let only specific action kinds through. ChangeCount from the base class acts as a
 * dirty counter: callers bump it with _IncChangeCount, test it with HasChanged and zero it with
 * ResetChanged.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataEdit.WPFGUI.ViewControl.ColumnSelectPivot.Model
{
    public class PivotItemColumnCollection : BoundItemCollectionSelect<PivotItemColumn, ItemSelect<PivotItemColumn>>
    {
        private readonly PivotItemGroup _group;

        public PivotItemColumnCollection(PivotItemGroup group, Func<PivotItemColumn, ItemSelect<PivotItemColumn>> funcCreateDest) :
            base(funcCreateDest)
        {
            _group = group;
        }

        public void ResetChanged()
        {
            ChangeCount = 0;
        }

        internal bool HasChanged()
        {
            return ChangeCount > 0;
        }

        #region Model Source Interface functions

        public PivotItemGroup Group
        {
            get { return _group; }
        }

        #endregion

        /// <summary>
        /// Looks up the entry whose PivotColumn is this Column; the result for a missing column is
        /// whatever FindEntry returns.
        /// </summary>
        public ItemSelect<PivotItemColumn> this[Column index]
        {
            get { return FindEntry(item => item.PivotColumn == index); }
        }

        /// <summary>
        /// Skips the add when the column is already present, so one Column appears at most once
        /// through this method.
        /// </summary>
        public void AddColumn(Column column)
        {
            if (IndexOf(item => item.PivotColumn == column) == -1)
            {
                Add(new PivotItemColumn(column));
            }
        }

        /// <summary>
        /// Adds an entry built with no column; such entries are never matched by AddColumn's
        /// duplicate check against a real Column.
        /// </summary>
        public void AddNew()
        {
            Add(new PivotItemColumn());
        }

        /// <summary>
        /// Removes every entry bound to the column, not just the first.
        /// </summary>
        public void Remove(Column column)
        {
            RemoveAll(item => item.PivotColumn == column);
        }

        /// <summary>
        /// True as soon as at least one entry is valid; an empty collection gives false.
        /// </summary>
        public bool AreValid()
        {
            return this.Any(pvt => pvt.Model.IsValid());
        }

        protected override void OnItemAdded(ItemSelect<PivotItemColumn> tModelView)
        {
            // Owner is set before the base call, so the item already points at this collection
            // when the base add handling runs.
            tModelView.Model.Owner = this;
            base.OnItemAdded(tModelView);
        }

        protected override void OnItemRemoving(ItemSelect<PivotItemColumn> tModelView)
        {
            tModelView.Model.Owner = null;
            base.OnItemRemoving(tModelView);
        }

        protected override void OnListClearing()
        {
            // Owners are detached while the items are still in the list, before the base clear
            // runs.
            for (var intRow = 0; intRow < Count; intRow++)
            {
                this[intRow].Model.Owner = null;
            }

            base.OnListClearing();
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction)
        {
            // The single-action overload lets only Reset through; any other action throws
            // AccessViolationException.
            if (changeAction != NotifyCollectionChangedAction.Reset)
            {
                throw new AccessViolationException();
            }

            base.OnCollectionChanged(changeAction);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction,
            ItemSelect<PivotItemColumn> value, int intIndex)
        {
            // The item-and-index overload allows only Add and Remove.
            if (changeAction != NotifyCollectionChangedAction.Add
                && changeAction != NotifyCollectionChangedAction.Remove)
            {
                throw new AccessViolationException();
            }

            base.OnCollectionChanged(changeAction, value, intIndex);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction,
            ItemSelect<PivotItemColumn> value, int intIndex, int oldIndex)
        {
            // The overload with an old index allows only Move.
            if (changeAction != NotifyCollectionChangedAction.Move)
            {
                throw new AccessViolationException();
            }

            base.OnCollectionChanged(changeAction, value, intIndex, oldIndex);
        }

        internal void _IncChangeCount()
        {
            ChangeCount++;
        }
    }
}

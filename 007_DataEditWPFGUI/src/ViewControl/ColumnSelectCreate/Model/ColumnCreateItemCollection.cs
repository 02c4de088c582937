using System;
using System.Collections.Specialized;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataEdit.WPFGUI.ViewControl.ColumnSelectCreate.Model
{
    /// <summary>
    /// Provides a ModelBoundSelect Managed Collection of ColumnCreateItem Items.
    /// </summary>
    public class ColumnCreateItemCollection :
        BoundItemCollectionSelect<ColumnCreateItem, ItemSelect<ColumnCreateItem>>
    {
        private bool _firstOverFlow;

        /// <summary>Create Constructor.</summary>
        /// <param name="funcCreateDest">The FuncCreateDest.</param>
        public ColumnCreateItemCollection(Func<ColumnCreateItem, ItemSelect<ColumnCreateItem>> funcCreateDest) : base(funcCreateDest)
        {
        }

        /// <summary>Gets or sets a value indicating whether a 'new' Column will be created at the start (true) rather than the end (false).</summary>
        public bool FirstOverFlow
        {
            get
            {
                return (_firstOverFlow);
            }
            set
            {
                if (_firstOverFlow != value)
                {
                    _firstOverFlow = value;
                    _UpdateOverflow(_firstOverFlow);
                }
            }
        }

        /// <summary>Resets the Change Count.</summary>
        /// <remarks>Sets the change count to 0.</remarks>
        public void ResetChanged()
        {
            ChangeCount = 0;
        }

        /// <summary>Gets list changed.</summary>
        /// <returns>true if the change count is above 0.</returns>
        internal bool HasChanged()
        {
            return (ChangeCount > 0);
        }

        /// <summary>Get the Item of a Column.</summary>
        /// <param name="index">The Column to look for as Create Column.</param>
        /// <returns>The Item with the Column.</returns>
        public ItemSelect<ColumnCreateItem> this[Column index]
        {
            get
            {
                // Matched by reference; returns whatever FindEntry gives when no item holds the
                // column.
                return (FindEntry(item => ((object)item.CreateColumn == (object)index)));
            }
        }

        /// <summary>
        /// Adds a Column to the end of the list of items unless an Item for the Column is already present.
        /// </summary>
        public void AddColumn(Column column)
        {
            // Reference comparison, so the same column is never listed twice.
            var index = IndexOf(item => ((object)item.CreateColumn == (object)column));

            if (index == -1)
            {
                Add(new ColumnCreateItem(column));
            }
        }

        /// <summary>Adds a new Column Create item.</summary>
        public void AddNew()
        {
            Add(new ColumnCreateItem());
        }

        /// <summary>
        /// Removes all Items containing the Column provided as Create Column.
        /// </summary>
        public void Remove(Column column)
        {
            // Removes every match; 'New' items have a null CreateColumn, so passing null would
            // remove all of them.
            RemoveAll(item => ((object)item.CreateColumn == (object)column));
        }

        /// <summary>Occurs when the item has been added and before the Post collection update event is raised. See <see cref="ItemAdded"/>.</summary>
        /// <param name="tModelView">The ItemSelect.</param>
        /// <remarks>Extents to update the <see cref="ColumnCreateItem.Owner"/>.</remarks>
        protected override void OnItemAdded(ItemSelect<ColumnCreateItem> tModelView)
        {
            // Owner is set before the base handler runs, so listeners of the add event already see
            // the owner.
            tModelView.Model.Owner = this;
            base.OnItemAdded(tModelView);
        }

        /// <summary>Occurs when the item has been removed and before the Post collection update event is raised. See <see cref="ItemRemoving"/>.</summary>
        /// <param name="tModelView">The ItemSelect.</param>
        /// <remarks>Extents to update the <see cref="ColumnCreateItem.Owner"/>.</remarks>
        protected override void OnItemRemoving(ItemSelect<ColumnCreateItem> tModelView)
        {
            // Owner is cleared on removal so a detached item's NewName edits no longer bump this
            // list's change count.
            tModelView.Model.Owner = null;
            base.OnItemRemoving(tModelView);
        }

        /// <summary>Called whenever the inner collection is cleared (Reset).</summary>
        /// <remarks>Extents to update the <see cref="ColumnCreateItem.Owner"/>.</remarks>
        protected override void OnListClearing()
        {
            // Clearing raises no per-item removal, so owners are detached here before the items
            // go.
            for (int i = 0; i < Count; i++)
            {
                this[i].Model.Owner = null;
            }
            base.OnListClearing();
        }

        /// <summary>
        /// Occurs when the collection has been Reset. The collection has no event parameters.
        /// </summary>
        /// <remarks>See also <see cref="BoundCollectionGen{T}.CollectionChanged"/></remarks>
        protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction)
        {
            switch (changeAction)
            {//all cases assign/update the overflow flags
                case NotifyCollectionChangedAction.Reset:
                    _UpdateOverflow(_firstOverFlow);
                    break;
                default:
                    // Only Reset is expected through this overload; any other action here is
                    // treated as an error.
                    throw new AccessViolationException();
            }
            base.OnCollectionChanged(changeAction);
        }

        /// <summary>Occurs when a collection action with single event parameters has target item.</summary>
        /// <param name="changeAction">The change action type.</param>
        /// <param name="value">The item in the collection which has been Added or Removed.</param>
        /// <param name="intIndex">The index of the item changed.</param>
        /// <remarks><para>Updates the overflow flags.</para>
        /// <para>See also <see cref="BoundCollectionGen{T}.CollectionChanged"/></para></remarks>
        protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction, ItemSelect<ColumnCreateItem> value, int intIndex)
        {
            switch (changeAction)
            {//all cases assign/update the overflow flags
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Remove:
                    _UpdateOverflow(_firstOverFlow);
                    break;
                default:
                    throw new AccessViolationException();
            }
            base.OnCollectionChanged(changeAction, value, intIndex);
        }

        /// <summary>Occurs when a collection Move action is raised with source and target item events parameters.</summary>
        /// <param name="value">The item in the collection which has been moved.</param>
        /// <param name="intIndex">The index of the item Moved.</param>
        /// <param name="oldIndex">The previous index position of the Moved item.</param>
        /// <remarks>See also <see cref="BoundCollectionGen{T}.CollectionChanged"/></remarks>
        protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction, ItemSelect<ColumnCreateItem> value,
            int intIndex, int oldIndex)
        {
            switch (changeAction)
            {//all cases assign/update the overflow flags
                case NotifyCollectionChangedAction.Move:
                    _UpdateOverflow(_firstOverFlow);
                    break;
                default:
                    throw new AccessViolationException();
            }
            base.OnCollectionChanged(changeAction, value, intIndex, oldIndex);
        }

        /// <summary>Increments the change count.</summary>
        /// <remarks>We have no direct access to the Base code so we provide a back door internal function.</remarks>
        internal void _IncChangeCount()
        {
            // Used by items so that NewName edits count as changes to the list.
            ChangeCount++;
        }

        /// <summary>Update list to assign the IsOverflow flag.</summary>
        /// <param name="firstColumn">If true then the first column is the overflow column else the last column is the overflow column.</param>
        internal void _UpdateOverflow(bool firstColumn)
        {
            // For an empty list overflow is -1 and the loop does not run; for 4 items with
            // firstColumn false the overflow index is 3.
            int overflow = (firstColumn == true) ? 0 : this.Count - 1;
            for (int i = 0; i < Count; i++)
            {
                // Setting every item, not just the new overflow one, clears the flag from the item
                // that held it before.
                this[i].Model.IsOverflow = (i == overflow);
            }
        }
    }
}

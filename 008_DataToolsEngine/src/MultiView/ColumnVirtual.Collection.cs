/*
 * Holds the columns of one virtual view. It keeps each column's Parent and Index in step with its
 * position on add, remove, replace and move, and only then passes the change on to the base
 * notification.
 */
using WelmeLio.Core.Collections.Constant;
using WelmeLio.Core.Collections.List.Indexed;
using System;
using System.Linq;
using DataTools.Engine.MultiView.Tables;

namespace DataTools.Engine.MultiView
{
    public class ColumnVirtualCollection : SyncableIndexed<ColumnVirtual>
    {
        private ViewVirtual _viewVirtualOwner;

        internal ColumnVirtualCollection(ViewVirtual viewVirtualOwner)
        {
            _viewVirtualOwner = viewVirtualOwner;
        }

        internal ColumnVirtualCollection(ViewVirtual viewVirtualOwner, ColumnVirtualCollection columnsCopy)
        {
            _viewVirtualOwner = viewVirtualOwner;
        }

        internal ViewVirtual ViewOwner => _viewVirtualOwner;

        protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex)
        {
            switch (changeAction)
            {
                case CollectionChangeAction.Add:
                    // Inserting shifts later columns, so indexes are rewritten from the insert
                    // point on. Inserting at 1 into [a,b,c] gives the new column 1, b 2 and c 3.
                    this[intIndex].SetOwner(this);
                    UpdateIndexes(intIndex);
                    break;
                case CollectionChangeAction.Remove:
                    this[intIndex].SetOwner(null);
                    // The removed column is still in place here, so every later column moves down one.
                    for (int i = intIndex + 1; i < Count; i++)
                    {
                        this[i].Index = i - 1;
                    }
                    break;
                case CollectionChangeAction.Replace:
                    // The column now in the slot takes ownership, and indexes are rewritten from
                    // that slot on.
                    this[intIndex].SetOwner(this);
                    UpdateIndexes(intIndex);
                    break;
            }

            base.OnCollectionChanged(changeAction, intIndex);
        }

        protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex, int intOtherIndex)
        {
            if (changeAction == CollectionChangeAction.Move)
            {
                // Only the slots between the two positions change. Moving from 4 to 1 rewrites
                // indexes 1 through the end.
                UpdateIndexes(Math.Min(intIndex, intOtherIndex));
            }

            base.OnCollectionChanged(changeAction, intIndex, intOtherIndex);
        }

        private void UpdateIndexes(int startIndex)
        {
            // Math.Max keeps a negative start from reading before the first column.
            for (int i = Math.Max(startIndex, 0); i < Count; i++)
            {
                this[i].Index = i;
            }
        }
    }
}

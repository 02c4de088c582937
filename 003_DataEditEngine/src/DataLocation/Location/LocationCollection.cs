/*
 * Keeps an indexed, notifying list of ILocation items and updates their ownership and cached
 * indexes as the list changes. When an item is added, if it implements ILocationInt, this
 * collection becomes its owner; when items are removed or cleared, they lose their owner and are
 * disposed. After an add, insert, RemoveAt or swap, every item from the first affected position to
 * the end has its index reset. FindByID searches the list item by item, and RemoveInvalid drops
 * every item whose IsValid returns false.
 */
using DataEdit.Engine.DataLocation.Location.Interface;
using WelmeLio.Core.Collections;
using WelmeLio.Core.Collections.Events;
using WelmeLio.Core.Collections.List.Indexed;
using CollectionChangeAction = WelmeLio.Core.Collections.Constant.CollectionChangeAction;
using System;
using System.Linq;

namespace DataEdit.Engine.DataLocation.Location
{
    public class LocationCollection : SyncableIndexedNotify<ILocation>
    {
        public LocationCollection()
        {
        }

        public ILocation? FindByID(Guid itemID)
        {
            return this.FirstOrDefault(item => item.ID == itemID);
        }

        public void RemoveInvalid()
        {
            Remove(loc => !loc.IsValid());
        }

        protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex)
        {
            switch (changeAction)
            {
                case CollectionChangeAction.Add:
                    // Reads the item at intIndex, so the added item must already be in place when
                    // this runs.
                    if(base[intIndex] is ILocationInt location)
                    {
                        location.SetOwner(this);
                    }
                    ResetIndexes(intIndex);
                    break;

                case CollectionChangeAction.Remove:
                    // The item at intIndex is detached and disposed; this action resets no
                    // indexes.
                    if (base[intIndex] is ILocationInt locationExclusion)
                    {
                        locationExclusion.SetOwner(null);
                        locationExclusion.Dispose();
                    }
                    break;

                case CollectionChangeAction.RemoveAt:
                    // Indexes are refreshed once the item has left, from its old position to the
                    // end, because every later item has shifted.
                    ResetIndexes(intIndex);
                    break;

                case CollectionChangeAction.Insert:
                    ResetIndexes(intIndex);
                    break;

                case CollectionChangeAction.Clear:
                    // Loops over this.Count, so it reaches only the items still in the list when
                    // Clear is raised.
                    for (int index = 0; index < this.Count; index++)
                    {
                        if (base[index] is ILocationInt locationCleared)
                        {
                            locationCleared.SetOwner(null);
                            locationCleared.Dispose();
                        }
                    }
                    break;
            }
            // Base handling runs last, after owners and indexes have been updated.
            base.OnCollectionChanged(changeAction,intIndex);
        }
    
        protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex, int intOtherIndex)
        {
            switch (changeAction)
            {
                case CollectionChangeAction.Swap:
                    // Starting from the lower position is enough; swapping 2 and 5 resets index 2
                    // through the end.
                    ResetIndexes(Math.Min(intIndex, intOtherIndex));
                    break;
            }
            base.OnCollectionChanged(changeAction, intIndex, intOtherIndex);
        }

        internal int ResetChanges()
        {
            return base.ChangeCountReset();
        }

        private void ResetIndexes(int intIndex)
        {
            while (intIndex < Count)
            {
                (base[intIndex] as ILocationInt)?.ResetIndex();
                intIndex++;
            }
        }
    }
}

/*
 * Holds a rule's own items in an indexed, notifying list and lets them be handled through
 * IJobRuleContainer like a Job's rule lists. Whenever an item is added or replaced, the change
 * hook points that item's Container at this list before the base class reports the change.
 */
using System;
using DataStream.Engine.Job.Constant;
using DataStream.Engine.Job.Interface;
using WelmeLio.Core.Collections.Constant;
using WelmeLio.Core.Collections.List.Indexed;

namespace DataStream.Engine.Job.Rules.Model
{
    /// <summary>A rule's own list of items, which its editors watch and reorder like the Job's rule lists.</summary>
    public class JobRuleItemList<TItem> : SyncableIndexedNotify<TItem>, IJobRuleContainer where TItem : JobRuleItem
    {
        /// <summary>
        /// Reports None, as an item list is not one of a Job's rule lists.
        /// </summary>
        public JobClass JobClass => JobClass.None;

        Int32 IJobRuleContainer.IndexOf(Object rule)
        {
            return rule is TItem item ? IndexOf(item) : -1;
        }

        void IJobRuleContainer.Insert(Int32 index, Object rule)
        {
            Insert(index, (TItem)rule);
        }

        public void MoveItem(Int32 index, Location location)
        {
            MoveItem(index, location == Location.Up ? -1 : 1);
        }

        protected override void OnCollectionChanged(CollectionChangeAction changeAction, Int32 intIndex)
        {
            // Only adds and replacements at an index inside the list set Container; a removal
            // leaves the removed item's Container as it was.
            if ((changeAction == CollectionChangeAction.Add || changeAction == CollectionChangeAction.Replace) && intIndex >= 0 && intIndex < Count)
            {
                this[intIndex].Container = this;
            }
            base.OnCollectionChanged(changeAction, intIndex);
        }
    }
}

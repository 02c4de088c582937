/*
 * Keeps a Job's rules of one kind in order and reports each change twice: first to the internal
 * Changed callback, then to the public CollectionChanged event. Each insert, removal and move goes
 * through Collection's protected overrides, which rewrite every rule's Index to its position
 * before either notice fires, so listeners see current indexes. Replacing an item is a removal
 * followed by an insert, and clearing removes items one at a time from the end, so listeners get a
 * notice per rule rather than one bulk change.
 */
using System;
using System.Collections.ObjectModel;
using WelmeLio.Core.Collections.Events;
using WelmeLio.Core.Collections.Interfaces;
using DataStream.Engine.Job.Constant;
using DataStream.Engine.Job.Events;
using DataStream.Engine.Job.Interface;

namespace DataStream.Engine.Job.Rules
{
    /// <summary>A list of a Job's rules; each rule's Index is its position. Its Job hears of every add, removal and move.</summary>
    public class JobRuleContainer<TRule> : Collection<TRule>, IJobRuleContainer, IObservableCollectionIndexed<TRule> where TRule : JobRule_Base
    {
        public JobRuleContainer(JobClass jobClass)
        {
            JobClass = jobClass;
        }

        public JobClass JobClass { get; }

        /// <summary>Raised after each add, removal and move, for lists that views show.</summary>
        public event CollectionChangeEventIndexedDelegate<TRule> CollectionChanged;

        /// <summary>Told of each change: the action, the rule and the index it had (Remove, Move) or has (Add).</summary>
        internal Action<JobRuleContainer<TRule>, JobChangeAction, TRule, Int32> Changed { get; set; }

        /// <summary>
        /// Returns the first rule whose ID equals id. A null id matches nothing, so null comes back
        /// even when a rule's own ID is null.
        /// </summary>
        public TRule Find(Guid? id)
        {
            foreach (TRule rule in this)
            {
                if (id.HasValue && rule.ID == id)
                {
                    return rule;
                }
            }
            return null;
        }

        Int32 IJobRuleContainer.IndexOf(Object rule)
        {
            // Objects that are not a TRule, null included, give -1 rather than throwing.
            return rule is TRule typed ? IndexOf(typed) : -1;
        }

        void IJobRuleContainer.Insert(Int32 index, Object rule)
        {
            // The cast throws InvalidCastException for an object of another type.
            Insert(index, (TRule)rule);
        }

        /// <summary>
        /// offset is relative: oldIndex 2 with offset -1 moves the rule to index 1. An offset of 0
        /// or a target outside 0..Count-1 returns without a change or a notice.
        /// </summary>
        public void MoveItem(Int32 oldIndex, Int32 offset)
        {
            Int32 newIndex = oldIndex + offset;
            if (oldIndex == newIndex || newIndex < 0 || newIndex >= Count)
            {
                return;
            }
            TRule rule = this[oldIndex];
            // Base methods are used so the move is not reported as a removal plus an add; only the
            // single Move notice below goes out.
            base.RemoveItem(oldIndex);
            base.InsertItem(newIndex, rule);
            Reindex();
            // Changed gets the old index, while CollectionChanged below gets both the new and the
            // old one.
            Changed?.Invoke(this, JobChangeAction.Move, rule, oldIndex);
            CollectionChanged?.Invoke(this, new CollectionChangeEventIndexedEventArgs<TRule>(CollectionChangeAction.MoveItem, newIndex, oldIndex));
        }

        /// <summary>
        /// Up moves the rule one place towards index 0; any other Location moves it one place
        /// towards the end.
        /// </summary>
        public void MoveItem(Int32 index, Location location)
        {
            MoveItem(index, location == Location.Up ? -1 : 1);
        }

        /// <summary>
        /// Reindex runs before the notices, so the new rule's Index already equals index when
        /// listeners are told.
        /// </summary>
        protected override void InsertItem(Int32 index, TRule item)
        {
            base.InsertItem(index, item);
            Reindex();
            Changed?.Invoke(this, JobChangeAction.Add, item, index);
            CollectionChanged?.Invoke(this, new CollectionChangeEventIndexedEventArgs<TRule>(CollectionChangeAction.AddItem, index));
        }

        protected override void RemoveItem(Int32 index)
        {
            // Taken before removal so the notices can carry the rule that left; Reindex skips it,
            // so its Index keeps the removed position.
            TRule rule = this[index];
            base.RemoveItem(index);
            Reindex();
            Changed?.Invoke(this, JobChangeAction.Remove, rule, index);
            CollectionChanged?.Invoke(this, new CollectionChangeEventIndexedEventArgs<TRule>(CollectionChangeAction.RemoveItem, index));
        }

        protected override void SetItem(Int32 index, TRule item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            // Three rules give three Remove notices with indexes 2, 1 and 0, in that order.
            while (Count > 0)
            {
                RemoveItem(Count - 1);
            }
        }

        private void Reindex()
        {
            // One pass over the whole list after every change keeps each Index equal to its
            // position.
            for (Int32 i = 0; i < Count; i++)
            {
                this[i].Index = i;
            }
        }
    }
}

/*
 * An observable list of ratio buckets owned by a row-split rule element. It exposes the buckets
 * through IOperationDefinitionContainer so generic editing code can index, insert, remove and move
 * them. Each change keeps the buckets' owner in step. When buckets are added or replaced, the
 * owning SplitShape_RowRatio is asked to recalculate its spread. Every change is reported to the
 * root of the rule element before the base notification runs.
 */
using DataTools.Engine.Operation.Definition.RowSplit;
using WelmeLio.Core.Collections.Constant;
using WelmeLio.Core.Collections.List.Indexed;
using DataTools.Engine.Helper;
using DataTools.Engine.Operation.Interface;
using System;

namespace DataTools.Engine.Operation.Definition.RowSplit.Model
{
    public class RatioBucketCollection : SyncableIndexedNotify<RatioBucket>, IOperationDefinitionContainer, IOperationDefinitionElement
    {
        /// <summary>
        /// The rule element that owns this collection. Parent returns it, and change notifications
        /// go to its root.
        /// </summary>
        private readonly IOperationDefinitionElement _ruleElement;

        internal RatioBucketCollection(IOperationDefinitionElement ruleElement)
        {
            _ruleElement = ruleElement;
        }

        internal RatioBucketCollection(IOperationDefinitionElement ruleElement, RatioBucketCollection columnsCopy)
        {
            _ruleElement = ruleElement;

            // Each bucket is copied with this collection as parent, so the copies do not point
            // back at the source collection.
            foreach (RatioBucket bucket in columnsCopy)
            {
                Add(new RatioBucket(this, bucket));
            }

            ChangeCountReset();
        }

        /// <summary>
        /// Sums BucketSize over all buckets, giving 0 when the collection is empty. Sizes 2, 3 and
        /// 5 give 10.
        /// </summary>
        internal int TotalSize()
        {
            int size = 0;

            for (int intIndex = 0; intIndex < Count; intIndex++)
            {
                size += this[intIndex].BucketSize;
            }

            return size;
        }

        IOperationDefinitionElement IOperationDefinitionElement.Parent
        {
            get
            {
                return _ruleElement;
            }
        }

        int IOperationDefinitionContainer.Count
        {
            get
            {
                return Count;
            }
        }

        IOperationDefinitionElement IOperationDefinitionContainer.this[int index]
        {
            get
            {
                return this[index];
            }
        }

        int IOperationDefinitionContainer.IndexOf(IOperationDefinitionElement ruleBase)
        {
            // Any element that is not a RatioBucket is reported as absent with -1.
            if (ruleBase is RatioBucket rule)
            {
                return IndexOf(rule);
            }

            return -1;
        }

        void IOperationDefinitionContainer.Insert(int index, IOperationDefinitionElement ruleBase)
        {
            // Elements that are not RatioBucket are ignored, without an error.
            if (ruleBase is RatioBucket rule)
            {
                Insert(index, rule);
            }
        }

        void IOperationDefinitionContainer.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        void IOperationDefinitionContainer.MoveItem(int index, int offset)
        {
            MoveItem(index, offset);
        }

        protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex)
        {
            switch (changeAction)
            {
                case CollectionChangeAction.Add:
                    // The new bucket is given its owner before the spread is recalculated.
                    this[intIndex].SetOwner(this);
                    RecalculateSpread();
                    break;
                case CollectionChangeAction.Remove:
                    // As in ColumnVirtualCollection, the bucket being removed is still at intIndex
                    // here.
                    this[intIndex].SetOwner(null);
                    break;
                case CollectionChangeAction.RemoveAll:
                    for (int i = 0; i < Count; i++)
                    {
                        this[i].SetOwner(null);
                    }
                    break;
                // Every bucket is pointed at this collection again after a bulk copy.
                case CollectionChangeAction.Copy:
                    for (int i = 0; i < Count; i++)
                    {
                        this[i].SetOwner(this);
                    }
                    break;
                case CollectionChangeAction.Replace:
                    RecalculateSpread();
                    break;
            }

            // The root is notified before the base notification. If GetRootElement gives null,
            // only the base notification runs.
            _ruleElement.GetRootElement()?.OnContainerChange(this, changeAction, intIndex);
            base.OnCollectionChanged(changeAction, intIndex);
        }

        protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex, int intOtherIndex)
        {
            // Two-index changes such as moves are forwarded to the root. They leave owners
            // unchanged and do not recalculate the spread.
            _ruleElement.GetRootElement()?.OnContainerChange(this, changeAction, intIndex, intOtherIndex);
            base.OnCollectionChanged(changeAction, intIndex, intOtherIndex);
        }

        private void RecalculateSpread()
        {
            // The spread is recalculated only when the owning rule is a SplitShape_RowRatio; any
            // other owner gets no recalculation.
            if (_ruleElement is SplitShape_RowRatio rule)
            {
                rule.RecalculateSpread(this);
            }
        }
    }
}

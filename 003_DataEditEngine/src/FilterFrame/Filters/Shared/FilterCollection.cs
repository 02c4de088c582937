/*
 * Holds the child elements of one Filter_Group and keeps each child's owner link in step with
 * membership: added or reset children point at the group, and removed or cleared ones are
 * detached. Every collection change is passed to the root element of the group's tree before the
 * base notification is raised. RemoveAll and UpdateIndices walk down into nested groups. Equality
 * treats the collection as a set of elements, ignoring order.
 */
using DataEdit.Engine.FilterFrame.Compiled;
using DataEdit.Engine.FilterFrame.Compiled.Interface;
using DataEdit.Engine.FilterFrame.Filters.Interface;
using DataEdit.Engine.FilterFrame.Helper;
using WelmeLio.Core.Collections.Constant;
using WelmeLio.Core.Collections.List.Indexed;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DataEdit.Engine.FilterFrame.Filters.Shared
{
    /// <summary>
    /// Indexed collection of filter elements that synchronizes changes to the collection
    /// back to the elements themselves.
    /// </summary>
    public class FilterCollection : SyncableIndexedNotify<Filter_Element>, IEquatable<FilterCollection>
    {
        #region Fields...

        /// <summary>
        /// The group that owns this collection. Children get it as their owner, and change notices
        /// are routed through its root.
        /// </summary>
        private readonly Filter_Group _filterGroup;

        #endregion //Fields...

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="filterGroup"></param>
        internal FilterCollection(Filter_Group filterGroup)
        {
            _filterGroup = filterGroup;
        }

        /// <summary>
        /// Clone constructor
        /// </summary>
        /// <param name="filterGroup"></param>
        /// <param name="filtersCopy"></param>
        internal FilterCollection(Filter_Group filterGroup, FilterCollection filtersCopy)
        {
            _filterGroup = filterGroup;

            // Each source element is cloned before being added, so this collection gets its own
            // elements rather than sharing the source's.
            foreach (Filter_Element itemFilter in filtersCopy)
            {
                Add(itemFilter.Clone());
            }
        }

        #endregion //Constructors

        #region Functions...

        internal bool ResolveColumns(IColumnCollection columns)
        {
            int intResolved = 0;

            // Every element is tried even after one fails, so all resolvable columns still get
            // bound. The result is true only when each element resolves, and an empty collection
            // returns true because 0 == 0.
            for(int index = 0; index < Count; index ++)
            {
                if(this[index].ResolveColumn(columns))
                {
                    intResolved ++;
                }
            }

            return intResolved == Count;
        }

        internal int RemoveAll(Func<Filter_Element, bool> funcRemove)
        {
            int intRemoved = 0;

            // The index moves forward only when nothing was removed, because RemoveAt shifts the
            // next element into the current slot. For example, removing c at index 2 of [a,b,c,d]
            // puts d at index 2, and d is checked next.
            for (int index = 0; index < Count;)
            {
                Filter_Element filterItem = this[index];

                if (funcRemove(filterItem))
                {
                    RemoveAt(index);
                    intRemoved ++;
                }
                else if (filterItem is Filter_Group filterGroup)
                {
                    // A kept group is searched for matches among its own children. A group that
                    // matched is removed whole, so its subtree counts as one removal.
                    intRemoved += RemoveFrom(filterGroup, funcRemove);
                    index ++;
                }
                else
                {
                    index ++;
                }
            }

            return intRemoved;

            static int RemoveFrom(Filter_Group filterFrom, Func<Filter_Element, bool> funcRemove)
            {
                return filterFrom.RemoveAll(funcRemove);
            }
        }

        public IFilterCompiled Compile()
        {
            return new Compiled_Group(_filterGroup);
        }

        #endregion //Functions...

        public bool Equals(FilterCollection other)
        {
            if (other is null)
                return false;

            if (Count != other.Count)
                return false;

            // Membership is decided by the elements' Equals and GetHashCode, so [a,b] equals
            // [b,a].
            var setThis = new HashSet<Filter_Element>(this);
            var setOther = new HashSet<Filter_Element>(other);

            return setThis.SetEquals(setOther);
        }

        public override bool Equals(object obj)
        {
           return Equals(obj as FilterCollection);
        }

        public override int GetHashCode()
        {
            // The hash is order-insensitive and ignores duplicates, matching Equals.
            int hash = 17;
            foreach (Filter_Element item in new HashSet<Filter_Element>(this))
            {
                hash = unchecked(hash + (item?.GetHashCode() ?? 0));
            }
            // Count is mixed in last, so collections whose distinct elements hash the same but
            // whose sizes differ get different hashes.
            return unchecked(hash * 31 + Count);
        }

        protected override bool OnAddFilter(Filter_Element item)
        {
            return true;
        }

        protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex)
        {
            switch(changeAction)
            {
                case CollectionChangeAction.Add:
                {
                    // SetOwner also clears the element's cached index and depth, so both are
                    // recomputed for the new position.
                    this[intIndex].SetOwner(_filterGroup);
                    break;
                }
                case CollectionChangeAction.Remove:
                {
                    this[intIndex].SetOwner(null);
                    break;
                }
                case CollectionChangeAction.Clear:
                {
                    for(int index = 0; index < Count; index ++)
                    {
                        this[index].SetOwner(null);
                    }
                    break;
                }
                case CollectionChangeAction.Reset:
                {
                    for (int index = 0; index < Count; index++)
                    {
                        this[index].SetOwner(_filterGroup);
                    }
                    break;
                }
            }

            // When the group has no root element, nothing is forwarded and only the base
            // notification runs.
            _filterGroup.GetRootElement()
                        ?.OnContainerChange(_filterGroup, changeAction, intIndex);
            
            base.OnCollectionChanged(changeAction, intIndex);
        }

        protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex, int intOtherIndex)
        {
            _filterGroup.GetRootElement()
                        ?.OnContainerChange(_filterGroup, changeAction, intIndex, intOtherIndex);
            
            base.OnCollectionChanged(changeAction, intIndex, intOtherIndex);
        }

        internal void UpdateIndices()
        {
            for (int index = 0; index < Count; index ++)
            {
                // Nested groups renumber their own children before their own index is set here.
                if (this[index] is Filter_Group filterGroup)
                {
                    filterGroup.UpdateIndices();
                }

                // Indices are 1-based, so the first element gets 1.
                this[index].Index = index + 1;
            }
        }

        internal void ResetDepth()
        {
            // This clears each element's cached depth, so Depth is worked out again from the
            // parent chain the next time it is read.
            foreach (Filter_Element itemFilter in this)
            {
                itemFilter.ResetDepth();
            }
        }
    }
}

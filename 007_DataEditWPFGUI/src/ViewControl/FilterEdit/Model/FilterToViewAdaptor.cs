/*
 * Keeps a flat, depth-first list of view items in step with a tree of filters rooted at a
 * Filter_Root. Loading clears the target and walks the tree, placing each container directly
 * before its whole subtree. After that, FilterChanged events are applied in place for adds,
 * removals and moves, with flat positions worked out from the tree's descendant counts.
 * HoldUpdates and ReleaseUpdates suspend this patching; if any change arrives while held, release
 * does one full reload instead of replaying the changes. Dispose unsubscribes from the event and
 * clears the target.
 */
using System;
using System.Collections.Generic;
using DataEdit.Engine.FilterFrame.Events;
using DataEdit.Engine.FilterFrame.Filters;
using DataEdit.Engine.FilterFrame.Filters.Interface;

namespace DataEdit.WPFGUI.ViewControl.FilterEdit.Model
{
    public class FilterToViewAdaptor : IDisposable
    {
        private bool _bDisposed;

        private Filter_Root _observableSource;
        private FilterViewItemCollection _collectionTarget;
        /// <summary>
        /// While true, change events are only counted in _changeCount and the target is not
        /// touched.
        /// </summary>
        private bool _holdUpdates;
        private int _changeCount;

        public FilterToViewAdaptor(Filter_Root observableSource, FilterViewItemCollection collectionTarget)
        {
            _observableSource = observableSource;
            _collectionTarget = collectionTarget;
            // The target is loaded before the event subscription, so it is already filled when the
            // first change event arrives.
            LoadTarget();

            _observableSource.FilterChanged += _observableSource_FilterChanged;
        }

        #region IDisposable Members and Support
        public void Dispose()
        {
            this.DisposeObject(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When called from the finalizer (false), it skips the source and target, since those
        /// managed objects may already be finalized. The flag is still set.
        /// </summary>
        private void DisposeObject(bool bDisposing)
        {
            if (!_bDisposed)
            {
                if (bDisposing)
                {
                    // Dispose of managed resources here.
                    _observableSource.FilterChanged -= _observableSource_FilterChanged;
                    _collectionTarget.Clear();

                    // Set global variables to null here.
                    _observableSource = null;
                    _collectionTarget = null;
                }
            }
            // Set on every path, so a second Dispose call does nothing.
            _bDisposed = true;
        }

        protected bool Disposed
        {
            get { return _bDisposed; }
        }

        protected void ThrowIfDisposed()
        {
            if (_bDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }
        }

        ~FilterToViewAdaptor()
        {
            // Do not re-create Dispose clean-up code here.
            this.DisposeObject(false);
        }
        #endregion


        public Filter_Root Source { get { return _observableSource; } }
        public FilterViewItemCollection Target { get { return _collectionTarget; } }

        public void Refresh()
        {
            LoadTarget();
        }

        public void HoldUpdates()
        {
            // A nested call does not reset the count of changes already seen.
            if (!_holdUpdates)
            {
                _holdUpdates = true;
                _changeCount = 0;
            }
        }

        public void ReleaseUpdates()
        {
            if (_holdUpdates)
            {
                _holdUpdates = false;
                // If no change arrived while held, the target is left as it is and no reload
                // happens.
                if (_changeCount > 0)
                {
                    LoadTarget();
                }

                _changeCount = 0;
            }
        }

        private void LoadTarget()
        {
            _collectionTarget.Clear();

            this._AddGroup(_observableSource);
        }

        /// <summary>
        /// Adds the container and then its children in order, recursing into nested containers.
        /// Example: Root{A, G{B}} becomes Root, A, G, B.
        /// </summary>
        private void _AddGroup(IFilterContainer filterContainer)
        {
            int index = 0;
            _collectionTarget.Add(filterContainer);
            for (; index < filterContainer.Filters.Count; index++)
            {
                IFilterElement target = filterContainer.Filters[index];
                if (target is IFilterContainer)
                {
                    _AddGroup(target as IFilterContainer);
                }
                else
                {
                    _collectionTarget.Add(filterContainer.Filters[index]);
                }
            }
        }

        /// <summary>
        /// Returns the flat index for filterElement: the container's index, plus 1 and the
        /// descendant count for each sibling before it, plus 1 for the element itself. Example:
        /// Root at 0 with [A, G{B,C}, D], finding D: A makes 1, G makes 2+2=4, D makes 5, so the
        /// result is 5.
        /// </summary>
        private int _FindPosition(IFilterContainer filterContainer, IFilterElement filterElement)
        {
            int indexer = _collectionTarget.IndexOf(filterContainer);
            int index = 0;

            for(int iFilter = 0; iFilter < filterContainer.Filters.Count; iFilter++)
            {
                index += 1;

                if (Object.ReferenceEquals(filterElement, filterContainer.Filters[iFilter]))
                    break;

                index += _GetChildCount(filterContainer.Filters[iFilter]);
            }

            return indexer + index;
        }

        /// <summary>
        /// Counts every descendant of the element but not the element itself. A leaf gives 0. G{B,
        /// H{E}} gives (0+1)+(1+1)=3.
        /// </summary>
        private int _GetChildCount(IFilterElement filterElement)
        {
            int iResult = 0;
            IFilterContainer iFilterContainer = filterElement as IFilterContainer;
            if (iFilterContainer != null)
            {
                for (int iFilter = 0; iFilter < iFilterContainer.Filters.Count; iFilter++)
                {
                    iResult += _GetChildCount(iFilterContainer.Filters[iFilter]);
                    iResult += 1;
                }
            }

            return iResult;
        }

        /// <summary>
        /// Inserts the element at index, then its children recursively in tree order right after
        /// it. It returns the position reported by the first Insert, which is where the element
        /// itself ended up.
        /// </summary>
        private int _InsertItemGroup(int index, IFilterElement elementRoot)
        {
            var iIndex = index;
            var filterContainer = elementRoot as IFilterContainer;
            iIndex = _collectionTarget.Insert(index, elementRoot);
            if (filterContainer != null)
            {
                index += 1;
                for (int iFilter = 0; iFilter < filterContainer.Filters.Count; iFilter++)
                {
                    var filter = filterContainer.Filters[iFilter];
                    // Each child goes in just after the previous child and that child's whole
                    // subtree.
                    _InsertItemGroup(index, filter);
                    // Skips past the child just inserted and all of its descendants, so the next
                    // sibling goes after them.
                    index += 1 + _GetChildCount(filter);
                }
            }

            return iIndex;
        }

        private void _observableSource_FilterChanged(object sender, FilterChangeEventArgs args)
        {
            if (_holdUpdates)
            {
                _changeCount += 1;
            }
            else
            {
                switch (args.Action)
                {
                    case FilterChangeAction.Added:
                        // Finds where the item belongs under its container, inserts it with any
                        // children, then selects it.
                        var index = _FindPosition(args.Container, args.Item);
                        index = _InsertItemGroup(index, args.Item);
                        _collectionTarget[index].IsSelected = true;
                        break;

                    case FilterChangeAction.Removing:
                        // Collects the item's ID and every descendant's ID, so a removed group
                        // leaves no orphaned child rows behind.
                        var childIDs = this.ResolveChildIDs(args.Item);
                        _collectionTarget.RemoveAll(childIDs);
                        break;

                    case FilterChangeAction.Moved:
                        // A move is done as remove then insert, so the position is worked out
                        // only after the old entries are gone.
                        childIDs = this.ResolveChildIDs(args.Item);
                        _collectionTarget.RemoveAll(childIDs);
                        index = _FindPosition(args.Container, args.Item);
                        index = _InsertItemGroup(index, args.Item);
                        _collectionTarget[index].IsSelected = true;
                        break;
                }
            }
        }

        /// <summary>
        /// IDs come back depth-first: the element's own ID first, then each child followed by its
        /// descendants.
        /// </summary>
        private List<Guid> ResolveChildIDs(IFilterElement filterElement)
        {
            var target = new List<Guid>();
            this._AddID(filterElement, target);
            return target;
        }

        private void _AddID(IFilterElement filterElement, List<Guid> target)
        {
            target.Add(filterElement.ID);
           
            if (filterElement is IFilterContainer)
            {
                this._AddChildIDs(filterElement as IFilterContainer, target);
            }
        }

        private void _AddChildIDs(IFilterContainer filterContainer, List<Guid> target)
        {
            foreach (var item in filterContainer.Filters)
            {
                this._AddID(item, target);
            }
        }

    }
}

/*
 * The top of a filter tree: a group that also carries options for the whole tree (case matching,
 * accent handling and the culture used for text) and re-raises notices from anywhere below it as
 * one FilterChanged event. Elements and containers call the IFilterRoot members when a property is
 * about to change or when children are added, removed or moved. These members turn the collection
 * actions into FilterChangeAction values and pass along the affected container and child. The
 * culture is kept by name and resolved lazily into a cached CultureInfo, which is dropped whenever
 * the name changes.
 */
using DataEdit.Engine.FilterFrame.Compiled;
using DataEdit.Engine.FilterFrame.Constant;
using DataEdit.Engine.FilterFrame.Events;
using DataEdit.Engine.FilterFrame.Filters.Interface;
using DataEdit.Engine.FilterFrame.Filters.Shared;
using DataEdit.Engine.FilterFrame.Helper;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.Collections.Constant;
using WelmeLio.Core.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace DataEdit.Engine.FilterFrame.Filters
{
    public class Filter_Root : Filter_Group, IFilterRoot
    {
        /// <summary>
        /// Defaults: case-insensitive matching, with accents ignored.
        /// </summary>
        private bool _bMatchCase = false;
        private bool _bIgnoreAccents = true;
        /// <summary>
        /// Starts as the current culture's name at the moment of construction. The name is the
        /// stored form, because FilterRegion is marked XmlIgnore.
        /// </summary>
        private string _strFilterRegion = CultureInfo.CurrentCulture.Name;
        /// <summary>
        /// Cache for FilterRegion. Null means the culture is resolved again from the name on the
        /// next read.
        /// </summary>
        private CultureInfo _ciFilterRegion;

        #region Public

        public Filter_Root() : base()
        {
            this.Match = GroupMatch.Any; // Keep for binding, ensure we start at Any instead of set filter to Any.
        }

        private Filter_Root(Filter_Root filterCopy) : base(filterCopy)
        {
            _bMatchCase = filterCopy._bMatchCase;
            _bIgnoreAccents = filterCopy._bIgnoreAccents;
            _strFilterRegion = filterCopy._strFilterRegion;
            // The cache is cleared rather than copied, so the clone resolves its own CultureInfo
            // from the copied name on first access.
            _ciFilterRegion = null;
        }

        public bool MatchCase
        {
            get
            {
                return _bMatchCase;
            }
            set
            {
                SetAndNotifyChanging(ref _bMatchCase, value, nameof(MatchCase), NotifyChanging);
            }
        }

        public bool IgnoreAccents
        {
            get
            {
                return _bIgnoreAccents;
            }
            set
            {
                SetAndNotifyChanging(ref _bIgnoreAccents, value, nameof(IgnoreAccents), NotifyChanging);
            }
        }
               
        public string FilterRegionName
        {
            get
            {
                return _strFilterRegion;
            }
            set
            {
                // SetAndNotify reports whether the name changed. Only then is the cache dropped
                // and a FilterRegion change raised, because the resolved culture depends on the
                // name.
                if (SetAndNotify(ref _strFilterRegion, value, nameof(FilterRegionName)))
                {
                    _ciFilterRegion = null;
                    RaisePropertyChanged(nameof(FilterRegion));
                }
            }
        }

        [XmlIgnore]
        public CultureInfo FilterRegion
        {
            get
            {
                if (_ciFilterRegion == null)
                {
                    try
                    {
                        // GetCultureInfo throws for a name that is not a known culture, and the
                        // catch below handles that.
                        _ciFilterRegion = CultureInfo.GetCultureInfo(_strFilterRegion);
                    }
                    catch (Exception) // Invalid culture name?
                    {
                        // An unresolvable name falls back to the current culture instead of
                        // failing the read.
                        _ciFilterRegion = CultureInfo.CurrentCulture;
                    }

                    // Writes the field directly, so no change notice is raised. For example, an
                    // unknown name is replaced by the current culture's name.
                    _strFilterRegion = _ciFilterRegion.Name; // Cleanup name regardless of change.
                }

                return _ciFilterRegion;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Raised with the root as sender for each change below it that reaches the IFilterRoot
        /// members.
        /// </summary>
        public event FilterChangeEventDelegate FilterChanged;

        protected virtual void OnFilterChanged(FilterChangeAction changeAction, IFilterElement filterElement, string propertyName)
        {
            if (FilterChanged != null)
            {
                // The element is replaced by GetElement() before GetContainer() is read, so the
                // reported container belongs to the element that GetElement returns. Nothing runs
                // when no handler is attached.
                filterElement = filterElement.GetElement();

                FilterChanged(this, new FilterChangeEventArgs(changeAction, filterElement.GetContainer(), filterElement, propertyName));
            }
        }

        /// <summary>
        /// Overload for collection changes, where the caller already has the container and the
        /// child.
        /// </summary>
        protected virtual void OnFilterChanged(FilterChangeAction changeAction, IFilterContainer filterContainer, IFilterElement filterRule)
        {
            if (FilterChanged != null)
            {
                FilterChanged(this, new FilterChangeEventArgs(changeAction, filterContainer, filterRule));
            }
        }

        /// <summary>
        /// Carries an extra detail value; the Move handler passes the signed move distance here.
        /// </summary>
        protected virtual void OnFilterChanged(FilterChangeAction changeAction, IFilterContainer filterContainer, IFilterElement filterRule, object detail)
        {
            if (FilterChanged != null)
            {
                FilterChanged(this, new FilterChangeEventArgs(changeAction, filterContainer, filterRule, detail));
            }
        }

        #endregion

        #region Overrides

        public override Filter_Element Clone()
        {
            return new Filter_Root(this);
        }

        #endregion

        #region IFilterRoot

        void IFilterRoot.OnValueChanging(IFilterElement sender, string propertyName, object value)
        {
            // The new value is not passed on; subscribers get only the action, the element and the
            // property name.
            OnFilterChanged(FilterChangeAction.Changing, sender, propertyName);
        }

        void IFilterRoot.OnContainerChange(IFilterContainer sender, CollectionChangeAction changeAction, int intPosition)
        {
            // A container with no collection produces no notice at all.
            if (sender.Filters == null)
            {
                return;
            }

            switch (changeAction)
            {
                case CollectionChangeAction.Add:
                    // Only Add and Remove are reported; other actions on this overload are
                    // ignored. The child is read at the given position, so the notice must come
                    // while it is still there.
                    OnFilterChanged(FilterChangeAction.Added, sender, sender.Filters[intPosition]);
                    break;
                case CollectionChangeAction.Remove:
                    // Reported as Removing, with the child still readable at intPosition.
                    OnFilterChanged(FilterChangeAction.Removing, sender, sender.Filters[intPosition]);
                    break;
            }
        }

        /// <summary>
        /// Only Move is handled by this overload; any other action is ignored.
        /// </summary>
        void IFilterRoot.OnContainerChange(IFilterContainer sender, CollectionChangeAction changeAction, int intPosition, int intOtherIndex)
        {
            if (sender.Filters == null)
            {
                return;
            }

            if (changeAction == CollectionChangeAction.Move)
            {
                // The child is now at intOtherIndex. Detail is the signed distance moved, e.g. a
                // child moved from index 2 to 5 reports 5 - 2 = 3.
                OnFilterChanged(FilterChangeAction.Moved, sender, sender.Filters[intOtherIndex], (intOtherIndex - intPosition));
            }
        }

        #endregion
    }
}

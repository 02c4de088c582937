using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;
using WelmeLio.Core.TextTable.Storage.Shared.Helper;

namespace DataEdit.WPFGUI.ViewWindow.ViewLayoutEdit.Model
{
    /// <summary>
    /// Layout Edit view column bound collection
    /// </summary>
    public class LayoutEditItemCollection : BoundItemCollectionSelect<LayoutEditItem, ItemSelect<LayoutEditItem>>
    {
        #region Fields

        /// <summary>
        /// Parent view layout model
        /// </summary>
        private readonly WindowEditViewLayoutModel _parentModel;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public LayoutEditItemCollection(WindowEditViewLayoutModel parentModel, Func<LayoutEditItem, ItemSelect<LayoutEditItem>> funcCreateDest) : base(funcCreateDest)
        {
            // The parent is told of every add, remove, clear and item edit, so it must be set
            // before any item is added.
            _parentModel = parentModel;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Resets the change count
        /// </summary>
        public void ResetChanged()
        {
            // Only the count is cleared; items and their ordinals are left as they are, so this
            // marks the current list as the saved baseline.
            ChangeCount = 0;
        }

        /// <summary>
        /// Checks for any changes
        /// </summary>
        /// <returns></returns>
        internal bool HasChanged()
        {
            // Any add, remove, clear or item notification since the last reset counts, even when a
            // later edit undoes an earlier one.
            return ChangeCount > 0;
        }

        /// <summary>
        /// Returns the index matching the name
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        public int IndexOf(string strName)
        {
            // Matches on SelectExpression with a case-sensitive current-culture compare, so "Col"
            // and "col" are different names here.
            for (int intIndex = 0; intIndex < Count; intIndex++)
                if (string.Compare(this[intIndex].Model.SelectExpression, strName, StringComparison.CurrentCulture) == 0)
                    return intIndex;

            // -1 means the name is free; the name search relies on this.
            return -1;
        }

        /// <summary>
        /// Inserts an item at the specified index with a new name
        /// </summary>
        /// <param name="index"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        internal ItemSelect<LayoutEditItem> InsertNextName(int index, string name)
        {
            // The plain name is tried first, then suffixes from 02, so a clash with "Amount" gives
            // "Amount 02".
            var oLayoutItem = new LayoutEditItem(_FindNextName(name, true));

            // An index outside the list appends instead of throwing, and index is then updated so
            // the returned item is the one just added.
            if (this.IndexInRange(index))
                Insert(index, oLayoutItem);
            else
                index = Add(oLayoutItem);

            return this[index];
        }

        /// <summary>
        /// Inserts an item at the specified index with a new name
        /// </summary>
        /// <param name="index"></param>
        /// <param name="formatCopy"></param>
        /// <returns></returns>
        internal ItemSelect<LayoutEditItem> InsertNextName(int index, LayoutEditItem formatCopy)
        {
            // Copies always take a numbered suffix starting at 01, even when the plain name is
            // free: copying "Amount" gives "Amount 01", or "Amount 02" if that is taken.
            var oLayoutItem = new LayoutEditItem(_FindNextName(formatCopy.SelectExpression, false), formatCopy);

            // Unlike the name overload there is no range check here, so index must be valid for
            // Insert.
            Insert(index, oLayoutItem);

            return this[index];
        }

        /// <summary>
        /// Add the next item in line from the name
        /// </summary>
        ///<param name="name"></param>
        /// <returns></returns>
        internal ItemSelect<LayoutEditItem> AddNextName(string name)
        {
            // Always appends; the name rules match the insert by name, so a free name is kept
            // unchanged.
            var oLayoutItem = new LayoutEditItem(_FindNextName(name, true));
            var intIndex = Add(oLayoutItem);

            return this[intIndex];
        }

        /// <summary>
        /// Adds an item
        /// </summary>
        protected override void OnItemAdded(ItemSelect<LayoutEditItem> tModelView)
        {
            // Owner is set before the change is reported, so the item can report its own edits
            // back through this collection.
            tModelView.Model.Owner = this;
            ChangeCount++;
            _parentModel._ItemChanged(tModelView.Model);

            base.OnItemAdded(tModelView);
        }

        /// <summary>
        /// Removing item
        /// </summary>
        protected override void OnItemRemoving(ItemSelect<LayoutEditItem> tModelView)
        {
            // Owner is cleared on removal so a detached item no longer reports edits here.
            tModelView.Model.Owner = null;
            ChangeCount++;
            _parentModel._ItemChanged(tModelView.Model);

            base.OnItemRemoving(tModelView);
        }

        /// <summary>
        /// Clearing event
        /// </summary>
        protected override void OnListClearing()
        {
            // Owners are cleared while the items are still present, since they are gone once the
            // base clear runs.
            for (int intIndex = 0; intIndex < Count; intIndex++)
                this[intIndex].Model.Owner = null;

            // A clear counts as one change however many items it drops, and the parent gets null
            // because no single item is involved.
            ChangeCount++;
            _parentModel._ItemChanged(null);

            base.OnListClearing();
        }

        /// <summary>
        /// Collection Change Event
        /// </summary>
        /// <param name="changeAction"></param>
        protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction)
        {
            // Only Reset is expected from this overload; any other action throws before the base
            // notification is raised.
            if (changeAction == NotifyCollectionChangedAction.Reset)
                _RefreshOrdinals(0);
            else
                throw new AccessViolationException();

            base.OnCollectionChanged(changeAction);
        }

        /// <summary>
        /// Collection Change Event
        /// </summary>
        /// <param name="changeAction"></param>
        protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction, ItemSelect<LayoutEditItem> value, int intIndex)
        {
            // Ordinals are renumbered from the changed index on, because items before it keep
            // their position.
            if (changeAction == NotifyCollectionChangedAction.Add || changeAction == NotifyCollectionChangedAction.Remove)
                _RefreshOrdinals(intIndex);
            else
                throw new AccessViolationException();

            base.OnCollectionChanged(changeAction, value, intIndex);
        }

        /// <summary>
        /// Collection Change Event
        /// </summary>
        /// <param name="changeAction"></param>
        protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction, ItemSelect<LayoutEditItem> value, int intIndex, int oldIndex)
        {
            // For a move, everything from the lower of the two indices shifts: moving 5 to 2
            // renumbers from 2.
            if (changeAction == NotifyCollectionChangedAction.Move)
            {
                _RefreshOrdinals(Math.Min(intIndex, oldIndex));
                _parentModel._ItemChanged(value.Model);
            }
            else
                throw new AccessViolationException();

            base.OnCollectionChanged(changeAction, value, intIndex, oldIndex);
        }

        /// <summary>
        /// Notification from an item that something has changed
        /// </summary>
        internal void _IncChangeCount(LayoutEditItem sender)
        {
            // Items call this when their own fields change, so item edits count toward HasChanged
            // like list edits do.
            ChangeCount++;
            _parentModel._ItemChanged(sender);
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Reload the index listing for the editors
        /// </summary>
        private void _RefreshOrdinals(int startIndex)
        {
            // Items before startIndex are not touched, so each caller must pass the first position
            // whose index may have changed.
            for (int intIndex = startIndex; intIndex < Count; intIndex++)
                this[intIndex].Model.RefreshOrdinal();
        }

        /// <summary>
        /// Finds the next available name
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        private string _FindNextName(string strName, bool bTryOrigional)
        {
            // The cleaned name is the base for both the first try and every numbered suffix.
            strName = ColumnHelper.CleanNameSpace(strName, 3);
            string strFindName;
            int intIndex;

            if (bTryOrigional)
            {
                // Starts at 2 so the first clash is read as the second use of the name, as in
                // "Amount 02".
                intIndex = 2;
                strFindName = strName;
            }
            else
            {
                intIndex = 1;
                // The post-increment leaves intIndex at 2, so the loop goes on with 02 if 01 is
                // taken.
                strFindName = $"{strName} {intIndex++:00}";
            }

            // The loop ends only on a name IndexOf cannot find; :00 pads to two digits, and past
            // 99 it just grows to three.
            while (IndexOf(strFindName) != -1)
                strFindName = $"{strName} {intIndex++:00}";

            return strFindName;
        }

        #endregion
    }
}

/*
 * Holds the editable column definitions as a selectable bound list of ColumnEditItem wrapped in
 * ItemSelect. Each item's Owner points back to this list while the item is in it and is cleared on
 * removal or clear. After every add, remove, move or reset, item ordinals are refreshed from the
 * first position that could have shifted. New columns get unique names by appending a two-digit
 * counter. ChangeCount is raised through _IncChangeCount, tested by HasChanged and zeroed by
 * ResetChanged.
 */
using System;
using System.Collections.Specialized;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;
using WelmeLio.Core.TextTable.Storage.Shared.Helper;
using DataEdit.WPFGUI.ViewWindow.SchemaEdit.Constant;

namespace DataEdit.WPFGUI.ViewWindow.SchemaEdit.Model
{
    /** <summary>A class representing a collection of ColumnEditItems</summary> */
    public class ColumnEditItemCollection : BoundItemCollectionSelect<ColumnEditItem, ItemSelect<ColumnEditItem>>
    {
        public ColumnEditItemCollection(Func<ColumnEditItem, ItemSelect<ColumnEditItem>> funcCreateDest) : base(funcCreateDest)
        {
        }

        public void ResetChanged()
        {
            ChangeCount = 0;
        }

        internal bool HasChanged()
        {
            return (ChangeCount > 0);
        }

        /// <summary>
        /// The search is linear and returns the first match. The current-culture comparison is
        /// case-sensitive, so "Price" and "price" count as different names.
        /// </summary>
        public int IndexOf(string strName)
        {
            for (int scan = 0; scan < Count; scan++)
                if (String.Compare(this[scan].Model.Name, strName, StringComparison.CurrentCulture) == 0)
                    return scan;
            return -1;
        }

        /// <summary>
        /// The given name is tried unchanged first. An index outside the list appends the item
        /// instead, and Add's returned position is used to fetch the wrapper.
        /// </summary>
        internal ItemSelect<ColumnEditItem> InsertNextName(int index, string name)
        {
            ColumnEditItem    columnEditItem  = new(_FindNextName(name, true));

            if (this.IndexInRange(index))
                Insert(index, columnEditItem);
            else
                index   = Add(columnEditItem);
            return this[index];
        }

        /// <summary>
        /// A copied name always gets a suffix, even when the original is free: copying "Price"
        /// gives "Price 01", or "Price 02" if that name is taken.
        /// </summary>
        internal ItemSelect<ColumnEditItem> InsertNextName(int index, ColumnEditItem formatCopy, ColumnFill columnFill)
        {
            ColumnEditItem      columnEditItem  = new(_FindNextName(formatCopy.Name, false), formatCopy, columnFill);
            
            Insert(index, columnEditItem);
            return this[index];
        }

        internal ItemSelect<ColumnEditItem> AddNextName(string name)
        {
            ColumnEditItem      columnEditItem  = new(_FindNextName(name, true));
            int                 index           = Add(columnEditItem);
            return this[index];
        }

        protected override void OnItemAdded(ItemSelect<ColumnEditItem> tModelView)
        {
            // Owner is set before the base call, so anything the base raises already sees the item
            // attached.
            tModelView.Model.Owner  = this;
            base.OnItemAdded(tModelView);
        }

        protected override void OnItemRemoving(ItemSelect<ColumnEditItem> tModelView)
        {
            tModelView.Model.Owner  = null;
            base.OnItemRemoving(tModelView);
        }

        protected override void OnListClearing()
        {
            // Owners are cleared while the items can still be reached, since the base clears the
            // list afterwards.
            for (int scan = 0; scan < Count; scan++)
                this[scan].Model.Owner  = null;
            base.OnListClearing();
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction)
        {
            switch (changeAction)
            {
            case (NotifyCollectionChangedAction.Reset):
                _RefreshOrdinals(0);
                break;
            default:
                // Only Reset is expected through this overload; any other action throws.
                throw new AccessViolationException();
            }
            base.OnCollectionChanged(changeAction);
        }
        protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction, ItemSelect<ColumnEditItem> value, int intIndex)
        {
            switch (changeAction)
            {
            case (NotifyCollectionChangedAction.Add):
            case (NotifyCollectionChangedAction.Remove):
                // Items at and after the changed index shift position. Removing index 2 from five
                // items refreshes the items now at 2 and 3.
                _RefreshOrdinals(intIndex);
                break;
            default:
                throw new AccessViolationException();
            }
            base.OnCollectionChanged(changeAction, value, intIndex);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction, ItemSelect<ColumnEditItem> value, int intIndex, int oldIndex)
        {
            switch (changeAction)
            {
            case (NotifyCollectionChangedAction.Move):
                // A move from 4 to 1 changes positions 1 to 4; Min gives 1, and refreshing runs to
                // the end of the list.
                _RefreshOrdinals(Math.Min(intIndex, oldIndex));
                break;
            default:
                throw new AccessViolationException();
            }
            base.OnCollectionChanged(changeAction, value, intIndex, oldIndex);
        }

        internal void _IncChangeCount()
        {
            ChangeCount++;
        }

        #region PrivateFunctions
        private void _RefreshOrdinals(int startIndex)
        {
            for (int scan = startIndex; scan < Count; scan++) 
                this[scan].Model.RefreshOrdinal();
        }

        private string _FindNextName(string strName, bool bTryOrigional)
        {
            // The name is normalised by ColumnHelper before any candidate is built, so candidates
            // and suffixes use the cleaned form.
            strName = ColumnHelper.CleanNameSpace(strName, 3);
            string  strTest;
            int     ordinal;

            // Tracing with the name "Amount": when the original may be used and is free, the
            // result is "Amount". When it is taken, the next tries are "Amount 02" and "Amount
            // 03". Otherwise the first candidate is "Amount 01". The 00 format pads the counter to
            // two digits, and counts from 100 up show three.
            if (bTryOrigional)
            {
                strTest     = strName;
                ordinal     = 2;
            }
            else
            {
                ordinal     = 1;
                strTest     = $"{strName} {ordinal++:00}";
            }

            while (IndexOf(strTest) != -1)
                strTest     = $"{strName} {ordinal++:00}";

            return strTest;
        }

        #endregion PrivateFunctions
    }
}

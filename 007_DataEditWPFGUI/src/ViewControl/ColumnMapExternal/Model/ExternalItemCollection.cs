/*
 * Selectable list of external items for the column mapping view, wrapping each ExternalItem in an
 * ItemSelect. Each item's Owner points to this collection while it is a member and is cleared when
 * the item is removed or the list is cleared. A change counter from the base class is exposed
 * through HasChanged, ResetChanged and _IncChangeCount, and each change notification must use an
 * action that matches its overload.
 */
namespace DataEdit.WPFGUI.ViewControl.ColumnMapExternal.Model
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    
	public class ExternalItemCollection : WelmeLio.Core.MVVM.ViewModelList.Embellisher.BoundItemCollectionSelect<ExternalItem, WelmeLio.Core.MVVM.ViewModel.BoundTypes.ItemSelect<ExternalItem>>
    {
        public ExternalItemCollection()
            : base(
            (ExternalItem col) =>
                new WelmeLio.Core.MVVM.ViewModel.BoundTypes.ItemSelect<ExternalItem>(col))
        {
        }

        public void ResetChanged()
        {
            ChangeCount = 0;
        }

        internal bool HasChanged()
        {
            return this.ChangeCount > 0;
        }

        protected override void OnItemAdded(WelmeLio.Core.MVVM.ViewModel.BoundTypes.ItemSelect<ExternalItem> tModelView)
        {
            tModelView.Model.Owner = this;
            base.OnItemAdded(tModelView);
        }

        protected override void OnItemRemoving(WelmeLio.Core.MVVM.ViewModel.BoundTypes.ItemSelect<ExternalItem> tModelView)
        {
            tModelView.Model.Owner = null;
            base.OnItemRemoving(tModelView);
        }

        protected override void OnListClearing()
        {
            // Owners are cleared before the base clear runs, while the items can still be reached
            // by index.
            for (int iIndex = 0; iIndex < Count; iIndex++)
            {
                this[iIndex].Model.Owner = null;
            }
            base.OnListClearing();
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction)
        {
            // Each overload accepts only the actions its arguments fit: Reset here, Add or Remove
            // with one item and index, Move with new and old index; any other action throws
            // AccessViolationException.
            if (changeAction != NotifyCollectionChangedAction.Reset)
            {
                throw new System.AccessViolationException();
            }
            base.OnCollectionChanged(changeAction);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction, WelmeLio.Core.MVVM.ViewModel.BoundTypes.ItemSelect<ExternalItem> value, int intIndex)
        {
            if (changeAction != NotifyCollectionChangedAction.Add && changeAction != NotifyCollectionChangedAction.Remove)
            {
                throw new System.AccessViolationException();
            }
            base.OnCollectionChanged(changeAction, value, intIndex);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction, WelmeLio.Core.MVVM.ViewModel.BoundTypes.ItemSelect<ExternalItem> value, int intIndex, int oldIndex)
        {
            if (changeAction != NotifyCollectionChangedAction.Move)
            {
                throw new System.AccessViolationException();
            }
            base.OnCollectionChanged(changeAction, value, intIndex, oldIndex);
        }

        /// <summary>
        /// Increments the shared counter so HasChanged reports true until ResetChanged sets it back
        /// to zero.
        /// </summary>
        internal void _IncChangeCount()
        {
            ChangeCount++;
        }
    }
}

/*
 * Selectable list of ColumnIndexItem entries, each wrapped in an ItemSelect. While an item belongs
 * to the list, its Owner points back here, so edits to the item raise ChangeCount; ResetChanged
 * and HasChanged let callers clear and test that count. Column lookups compare CreateColumn by
 * reference. The notification overrides throw AccessViolationException for any action outside the
 * ones each overload accepts.
 */
using System;
using System.Collections.Specialized;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataEdit.WPFGUI.ViewControl.ColumnSelectIndex.Model
{
	public class ColumnIndexItemCollection : BoundItemCollectionSelect<ColumnIndexItem, ItemSelect<ColumnIndexItem>>
	{
		public ColumnIndexItemCollection(Func<ColumnIndexItem, ItemSelect<ColumnIndexItem>> funcCreateDest) : base(funcCreateDest)
		{
		}

		public void ResetChanged() =>
			this.ChangeCount = 0;

		internal bool HasChanged() =>
			this.ChangeCount > 0;

		/// <summary>
		/// Finds the entry wrapping this exact Column instance; new-column entries never match a
		/// non-null column.
		/// </summary>
		public ItemSelect<ColumnIndexItem> this[Column index] => 
			FindEntry(item => item.CreateColumn == index);

		public void AddColumn(Column column)
		{
			// A column already in the list is not added a second time.
			if (this.IndexOf(item => item.CreateColumn == column) == -1)
			{
				this.Add(new ColumnIndexItem(column));
			}
		}

		public void AddNew()
		{
			this.Add(new ColumnIndexItem());
		}

		public void Remove(Column column)
		{
			// Removes every entry wrapping this column; passing null matches every new-column
			// entry.
			this.RemoveAll(item => item.CreateColumn == column);
		}

		/// <summary>
		/// Owner is set before the base handler runs, so later edits to the item count as changes.
		/// </summary>
		protected override void OnItemAdded(ItemSelect<ColumnIndexItem> tModelView)
		{
			tModelView.Model.Owner = this;

			base.OnItemAdded(tModelView);
		}

		/// <summary>
		/// Owner is cleared first, so edits made after removal no longer touch this list's count.
		/// </summary>
		protected override void OnItemRemoving(ItemSelect<ColumnIndexItem> tModelView)
		{
			tModelView.Model.Owner = null;

			base.OnItemRemoving(tModelView);
		}

		protected override void OnListClearing()
		{
			// Owners are cleared while the items are still present, before the base clears the
			// list.
			for (int intIndex = 0; intIndex < this.Count; intIndex++)
			{
				this[intIndex].Model.Owner = null;
			}

			base.OnListClearing();
		}

		protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction)
		{
			// The parameterless overload accepts only Reset.
			if(changeAction != NotifyCollectionChangedAction.Reset){ throw new AccessViolationException(); }
			
			base.OnCollectionChanged(changeAction);
		}

		protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction, ItemSelect<ColumnIndexItem> value, int intIndex)
		{
			// Only Add and Remove pass, as they are the two lowest NotifyCollectionChangedAction
			// values; Replace, Move and Reset throw.
			if (changeAction > NotifyCollectionChangedAction.Remove) { throw new AccessViolationException(); }
			
			base.OnCollectionChanged(changeAction, value, intIndex);
		}

		protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction, ItemSelect<ColumnIndexItem> value, int intIndex, int oldIndex)
		{
			// The overload with an old index accepts only Move.
			if (changeAction != NotifyCollectionChangedAction.Move) { throw new AccessViolationException(); }

			base.OnCollectionChanged(changeAction, value, intIndex, oldIndex);
		}

		/// <summary>
		/// Called by the item setters, and only when a value actually changed.
		/// </summary>
		internal void _IncChangeCount() =>
			this.ChangeCount++;
	}
}

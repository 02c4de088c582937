/*
 * Stores HeaderItems wrapped in ItemSelect entries and keeps each item's Owner pointing here while
 * it is a member, which is how edits to an item reach ChangeCount. ResetChanged zeroes ChangeCount
 * and HasChanged tests it. The three collection-changed overrides limit the accepted
 * notifications: the plain overload allows only Reset, the single-item overload only Add or
 * Remove, and the overload with an old index only Move. Any other action throws
 * AccessViolationException.
 */
using System;
using System.Collections.Specialized;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.CellTools.Model;

public class HeaderItemCollection : BoundItemCollectionSelect<HeaderItem, ItemSelect<HeaderItem>>
{
	public HeaderItemCollection()
		: base((HeaderItem col) => new ItemSelect<HeaderItem>(col))
	{
	}

	public void ResetChanged()
	{
		base.ChangeCount = 0;
	}

	internal bool HasChanged()
	{
		return base.ChangeCount > 0;
	}

	protected override void OnItemAdded(ItemSelect<HeaderItem> tModelView)
	{
		// The item is attached before the base handling runs, so edits made from then on are
		// counted.
		tModelView.Model.Owner = this;
		base.OnItemAdded(tModelView);
	}

	protected override void OnItemRemoving(ItemSelect<HeaderItem> tModelView)
	{
		tModelView.Model.Owner = null;
		base.OnItemRemoving(tModelView);
	}

	protected override void OnListClearing()
	{
		// Owners are detached before the base clear runs, while the items can still be reached by
		// index; cleared items then stop incrementing the count.
		for (int i = 0; i < base.Count; i++)
		{
			base[i].Model.Owner = null;
		}
		base.OnListClearing();
	}

	protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction)
	{
		if (changeAction != NotifyCollectionChangedAction.Reset)
		{
			throw new AccessViolationException();
		}
		base.OnCollectionChanged(changeAction);
	}

	protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction, ItemSelect<HeaderItem> value, int intIndex)
	{
		if (changeAction != NotifyCollectionChangedAction.Add && changeAction != NotifyCollectionChangedAction.Remove)
		{
			throw new AccessViolationException();
		}
		base.OnCollectionChanged(changeAction, value, intIndex);
	}

	protected override void OnCollectionChanged(NotifyCollectionChangedAction changeAction, ItemSelect<HeaderItem> value, int intIndex, int oldIndex)
	{
		if (changeAction != NotifyCollectionChangedAction.Move)
		{
			throw new AccessViolationException();
		}
		base.OnCollectionChanged(changeAction, value, intIndex, oldIndex);
	}

	internal void _IncChangeCount()
	{
		// Called by HeaderItem setters each time a name or value actually changes.
		base.ChangeCount++;
	}
}

/*
 * A selectable collection of HeaderItem wrappers that points each item's Owner back at itself
 * while the item is held, so edits to any held item raise ChangeCount. Callers use HasChanged as a
 * dirty check and ResetChanged to clear it. The three collection-changed overrides each accept
 * only the actions that fit their argument shape and throw AccessViolationException for the rest:
 * Reset for the plain form, Add or Remove for the indexed form, and Move for the two-index form.
 */
using System;
using System.Collections.Specialized;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.CellTools.Model;

public class HeaderItemCollection : BoundItemCollectionSelect<HeaderItem, ItemSelect<HeaderItem>>
{
    public HeaderItemCollection() : base((col) => new ItemSelect<HeaderItem>(col))
    {
    }

    public void ResetChanged()
    {
        ChangeCount = 0;
    }

    internal bool HasChanged() => ChangeCount > 0;

    protected override void OnItemAdded(ItemSelect<HeaderItem> tModelView)
    {
        // The owner is attached before the base raises its add handling, so the item is already
        // counting by then.
        tModelView.Model.Owner = this;
        base.OnItemAdded(tModelView);
    }

    protected override void OnItemRemoving(ItemSelect<HeaderItem> tModelView)
    {
        // A removed item loses its owner, so later edits to it no longer touch this collection's
        // count.
        tModelView.Model.Owner = null;
        base.OnItemRemoving(tModelView);
    }

    protected override void OnListClearing()
    {
        // Owners are cleared while the items are still reachable, before the base empties the
        // list.
        for(int i = 0; i < Count; i++)
        {
            this[i].Model.Owner = null;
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
        if (changeAction != NotifyCollectionChangedAction.Add
            &&
            changeAction != NotifyCollectionChangedAction.Remove
        )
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

    /// <summary>
    /// Each real property change adds one. Editing the name and then the value of one item gives 2,
    /// and HasChanged stays true until ResetChanged sets 0.
    /// </summary>
    internal void _IncChangeCount()
    {
        ChangeCount++;
    }
}

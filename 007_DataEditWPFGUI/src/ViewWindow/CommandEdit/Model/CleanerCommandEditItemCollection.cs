using DataApp.Shared.WPFGUI.EditorDataCleaner.CommandBind;
using DataEdit.WPFGUI.ViewWindow.CommandEdit.Interface;
using WelmeLio.Core.MVVM.EntityRelationship;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.WPFGUI.Command.GestureStorage;
using System;

namespace DataEdit.WPFGUI.ViewWindow.CommandEdit.Model;

/// <summary>
/// ViewModel class for the command list presented to the user to evaluate and modify.
/// </summary>
public class CleanerCommandEditItemCollection : BoundItemCollectionSelect<CleanerCommand, CleanerCommandEditItem>
{
    #region Privates
    /// <summary>
    /// Shared with items through Container; items use it to test gesture usability and application
    /// ranges.
    /// </summary>
    private readonly IGestureContainer _gestureContainer;
    #endregion

    #region Constructor
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="gestureContainer">Backend container of commands and gestures</param>
    /// <param name="funcCreateDest">Delegate to create view model collection</param>
    public CleanerCommandEditItemCollection(IGestureContainer gestureContainer, Func<CleanerCommand, CleanerCommandEditItem> funcCreateDest) : base(funcCreateDest)
    {
        _gestureContainer = gestureContainer;
    }
    #endregion

    #region Properties
    /// <summary>
    /// The backend container.
    /// </summary>
    public IGestureContainer Container => _gestureContainer;
    #endregion

    #region Methods
    /// <summary>
    /// Reset the changes to indicated no changes are done.
    /// </summary>
    public void ResetChanged()
    {
        // Called after saving or loading, so that HasChanged reports false until the next item
        // edit.
        ChangeCount = 0;
    }
    /// <summary>
    /// Handles whether the collection has changed.
    /// </summary>
    internal bool HasChanged()
    {
        // True once any item has reported a model change since the last ResetChanged.
        return ChangeCount > 0;
    }
    #endregion

    #region Overrides
    /// <summary>
    /// Change in add item
    /// </summary>
    protected override void OnItemAdded(CleanerCommandEditItem tModelView)
    {
        base.OnItemAdded(tModelView);
    }
    /// <summary>
    /// Change when removing item
    /// </summary>
    protected override void OnItemRemoving(CleanerCommandEditItem tModelView)
    {
        base.OnItemRemoving(tModelView);
    }
    /// <summary>
    /// Change on clear the list
    /// </summary>
    protected override void OnListClearing()
    {
        base.OnListClearing();
    }
    /// <summary>
    /// Change on refresh
    /// </summary>
    protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedAction changeAction)
    {
        // Only Reset is accepted through this overload. Any other action throws, so add and remove
        // must come through the indexed overload.
        if (changeAction != System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            throw new AccessViolationException();
        base.OnCollectionChanged(changeAction);
    }
    /// <summary>
    /// Change on add / remove item
    /// </summary>
    protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedAction changeAction, CleanerCommandEditItem value, int intIndex)
    {
        // The comparison relies on the enum order Add=0, Remove=1, Replace=2, Move=3, Reset=4.
        // Only Add and Remove pass; anything past Remove throws.
        if (changeAction > System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            throw new AccessViolationException();   // We are not expecting replacements.!
        base.OnCollectionChanged(changeAction, value, intIndex);
    }
    /// <summary>
    /// Change on move item
    /// </summary>
    protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedAction changeAction, CleanerCommandEditItem value, int intIndex, int oldIndex)
    {
        // Only Move is allowed here. A refresh or anything else reaching the two-index overload
        // throws.
        if (changeAction != System.Collections.Specialized.NotifyCollectionChangedAction.Move)
            throw new AccessViolationException();   // We are not expecting refreshes.!
        base.OnCollectionChanged(changeAction, value, intIndex, oldIndex);
    }
    #endregion

    #region Privates
    /// <summary>
    /// update the collection that something has changed
    /// </summary>
    internal void _IncChangeCount()
    {
        // Called by owned items on model property changes; not called for add, remove or move of
        // items.
        ChangeCount++;
    }
    #endregion
}

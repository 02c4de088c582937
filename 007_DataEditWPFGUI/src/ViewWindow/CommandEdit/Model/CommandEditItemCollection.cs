using DataEdit.WPFGUI.ViewWindow.CommandEdit.Interface;
using WelmeLio.Core.MVVM.EntityRelationship;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.WPFGUI.Command.GestureStorage;
using System;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.CommandEdit.Model;

/// <summary>
/// ViewModel class for the command list presented to the user to evaluate and modify.
/// </summary>
public class CommandEditItemCollection : BoundItemCollectionSelect<RoutedCommand, CommandEditItem>
{
    #region Privates
    private readonly IGestureContainer _gestureContainer;
    #endregion

    #region Constructor
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="gestureContainer">Backend container of commands and gestures</param>
    /// <param name="funcCreateDest">Delegate to create view model collection</param>
    public CommandEditItemCollection(IGestureContainer gestureContainer, Func<RoutedCommand, CommandEditItem> funcCreateDest) : base(funcCreateDest)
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
        ChangeCount = 0;
    }
    /// <summary>
    /// Handles whether the collection has changed.
    /// </summary>
    internal bool HasChanged()
    {
        return ChangeCount > 0;
    }
    /// <summary>
    /// Update the command references
    /// </summary>
    /// <remarks>For update of this list, mostly used to change when the underlying commands are updated externally.</remarks>
    public void RefreshShortcuts()
    {
        // Used when the container's gestures change outside this list, so every row rebinds its
        // ShortCuts.
        for (var i = 0; i < Count; i++)
        {
            this[i].UpdateShortcuts();
        }
    }
    /// <summary>
    /// Update the command references
    /// </summary>
    /// <remarks>For update of this list, mostly used to change when the underlying commands are updated externally.</remarks>
    public void RefreshHighLight()
    {
        // Clears each row's cached highlight so it is looked up again.
        for (var i = 0; i < Count; i++)
        {
            this[i].UpdateHighLight();
        }
    }
    #endregion

    #region Overrides
    /// <summary>
    /// Change in add item
    /// </summary>
    protected override void OnItemAdded(CommandEditItem tModelView)
    {
        base.OnItemAdded(tModelView);
    }
    /// <summary>
    /// Change when removing item
    /// </summary>
    protected override void OnItemRemoving(CommandEditItem tModelView)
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
        // Only Reset is accepted through this overload; any other action throws.
        if (changeAction != System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            throw new AccessViolationException();
        base.OnCollectionChanged(changeAction);
    }
    /// <summary>
    /// Change on add / remove item
    /// </summary>
    protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedAction changeAction, CommandEditItem value, int intIndex)
    {
        // Relies on enum order: Add and Remove pass, while Replace, Move and Reset throw.
        if (changeAction > System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            throw new AccessViolationException();   // We are not expecting replacements.!
        base.OnCollectionChanged(changeAction, value, intIndex);
    }  
    /// <summary>
    /// Change on move item
    /// </summary>
    protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedAction changeAction, CommandEditItem value, int intIndex, int oldIndex)
    {
        // Only Move is allowed through the two-index overload.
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
        // Called by owned items; HasChanged reads this.
        ChangeCount++;
    }
    #endregion
}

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
public class GestureEditItemCollection : BoundItemCollectionSelect<GestureItem, GestureEditItem>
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
    public GestureEditItemCollection(IGestureContainer gestureContainer, Func<GestureItem, GestureEditItem> funcCreateDest) : base(funcCreateDest)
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
        // True once any item has changed since the last ResetChanged.
        return ChangeCount > 0;
    }
    #endregion

    #region Overrides
    /// <summary>
    /// Change on refresh
    /// </summary>
    protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedAction changeAction)
    {
        // Only Reset may come through this overload.
        if (changeAction != System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            throw new AccessViolationException();
        base.OnCollectionChanged(changeAction);
    }
    /// <summary>
    /// Change on add / remove item
    /// </summary>
    protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedAction changeAction, GestureEditItem value, int intIndex)
    {
        // Enum order Add=0, Remove=1: anything beyond Remove throws.
        if (changeAction > System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            throw new AccessViolationException();   // We are not expecting replacements.!
        base.OnCollectionChanged(changeAction, value, intIndex);
    }
    /// <summary>
    /// Change on move item
    /// </summary>
    protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedAction changeAction, GestureEditItem value, int intIndex, int oldIndex)
    {
        // Only Move is accepted with two indices.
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
        // Called by owned GestureEditItem instances on model changes.
        ChangeCount++;
    }
    #endregion
}

using DataApp.Shared.WPFGUI.EditorDataCleaner.CommandBind;
using WelmeLio.Core.MVVM.EntityRelationship;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using System.ComponentModel;


namespace DataEdit.WPFGUI.ViewWindow.CommandEdit.Model;

/// <summary>
/// Model item that binds a <see cref="CleanerCommand"/> to a control
/// </summary>
public class CleanerCommandEditItem : ItemSelect<CleanerCommand>
{
    #region Constructor
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="cleanerCommand">Cleaner Command</param>
    public CleanerCommandEditItem(CleanerCommand cleanerCommand) : base(cleanerCommand) { }
    #endregion

    #region Properties
    /// <summary>
    /// The underlying gesture.
    /// </summary>
    public CleanerCommand Gesture => Model;

    /// <summary>
    /// Indicates whether the bound gesture should be accompanied by a warning.
    /// </summary>
    public bool ShowWarning
    {
        // Invalid commands always warn, even with an empty gesture. A non-empty gesture also warns
        // when another operation already uses it or when it falls in an application range. An
        // empty, valid gesture never warns.
        get
        {
            // Global - invalid commands
            if (!Model.IsValid)
                return true;

            // Global - valid commands
            if (!Model.Gesture.IsEmpty)
            {
                // Check whether this gesture is used by another operation.
                if (!LocalOwner!.Container.IsUsableGesture(Model.Gesture))
                    return true;

                // Check whether this gesture falls into an application range.
                if (LocalOwner!.Container.IsApplicationGesture(Model.Gesture))
                    return true;
            }
            // Reached for valid commands with no gesture, or with a gesture that is both usable
            // and outside the application ranges.
            return false;
        }
    }
    #endregion

    #region Overrides        
    /// <summary>
    /// Allows for interception of notifications that the underlying model has changed.
    /// </summary>
    protected override void OnModelPropertyChanged(string propertyName)
    {
        // Only an IsValid change re-raises ShowWarning, so gesture edits that change usability are
        // not re-evaluated here.
        if (propertyName == nameof(Model.IsValid))
        {
            RaisePropertyChanged(nameof(ShowWarning));
        }
        // Every model property change counts as an edit, including the IsValid change above. This
        // feeds HasChanged on the owning collection. When the item has no owner, nothing is
        // counted.
        LocalOwner?._IncChangeCount();
    }
    #endregion

    #region Privates
    /// <summary>
    /// Access to our gestures collection.
    /// </summary>
    private CleanerCommandEditItemCollection LocalOwner => Owner as CleanerCommandEditItemCollection;
    #endregion
}

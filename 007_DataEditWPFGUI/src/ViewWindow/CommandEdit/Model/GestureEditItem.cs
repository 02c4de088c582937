using WelmeLio.Core.MVVM.EntityRelationship;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.WPFGUI.Command.GestureStorage;

namespace DataEdit.WPFGUI.ViewWindow.CommandEdit.Model;

/// <summary>
/// Model item that binds a <see cref="GestureItem"/> to a control
/// </summary>
public class GestureEditItem : ItemSelect<GestureItem>
{
    #region Constructor
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="routedGesture">Routed  Gesture</param>
    public GestureEditItem(GestureItem routedGesture) : base(routedGesture) { }
    #endregion

    #region Properties
    /// <summary>
    /// The underlying gesture.
    /// </summary>
    public GestureItem Gesture => Model;
    /// <summary>
    /// Indicates whether the bound gesture should be accompanied by a warning.
    /// </summary>
  
    public bool ShowWarning => !LocalOwner!.Container.IsUsableGesture(Model);
#endregion

    #region Overrides        
    /// <summary>
    /// Allows for interception of notifications that the underlying model has changed.
    /// </summary>
    protected override void OnModelPropertyChanged(string propertyName)
    {
        // A DisplayName change is the one that can change usability, so ShowWarning is re-raised
        // only for it.
        if (propertyName == nameof(Model.DisplayName))
        {
            RaisePropertyChanged(nameof(ShowWarning));
        }
        // Every model change is counted as an edit, including DisplayName.
        LocalOwner?._IncChangeCount();
    }
    #endregion

    #region Privates
    /// <summary>
    /// Access to our gestures collection.
    /// </summary>
    private GestureEditItemCollection LocalOwner => Owner as GestureEditItemCollection;
    #endregion
}

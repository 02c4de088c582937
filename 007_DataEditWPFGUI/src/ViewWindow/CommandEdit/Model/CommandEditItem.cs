using DataEdit.WPFGUI.ViewWindow.CommandEdit.Interface;
using WelmeLio.Core.MVVM.EntityRelationship;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.WPFGUI.Command.GestureStorage;
using WelmeLio.Core.WPFGUI.Command.Helper;
using System.Collections.Generic;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.CommandEdit.Model;

/// <summary>
/// Model item that binds a <see cref="RoutedCommand"/> to a control
/// </summary>
public class CommandEditItem : ItemSelect<RoutedCommand>
{
    #region Constructor
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="routedCommand">Routed Command</param>
    public CommandEditItem(RoutedCommand routedCommand) : base(routedCommand) { }
    #endregion

    #region Properties
    /// <summary>
    /// The underlying gesture.
    /// </summary>
    public RoutedCommand Command => Model;

    /// <summary>
    /// Name to display for the <see cref="ICommand"/>.
    /// </summary>
    public string DisplayName => CommandHelper.GetID(Model);
    /// <summary>
    /// The ability to highlight this <see cref="ICommand"/>.
    /// </summary>
    public bool HighLight 
    {
        get
        {
            // The lookup into the container is cached. Call UpdateHighLight to clear the cache
            // after the container changes.
            if (!_highLight.HasValue)
                _highLight = LocalOwner?.Container?.GetHighLight(Model);
            // With no owner or container, the lookup stays null and HighLight reads false. It is
            // retried on the next read, because HasValue is still false.
            return _highLight.GetValueOrDefault(false);
        }
    }    
    /// <summary>
    /// The help text to display for the <see cref="ICommand"/>.
    /// </summary>
    public string HelpText => CommandHelper.GetHelpText(Model);

    /// <summary>
    /// Update the Shortcut list
    /// </summary>
    internal void UpdateShortcuts()
    {
        // Only raises the notification. ShortCuts is read fresh from the container each time, so
        // there is nothing to clear.
        RaisePropertyChanged(nameof(ShortCuts));
    }
    /// <summary>
    /// A list of shortcuts that would execute the command.
    /// </summary>
    public List<GestureItem> ShortCuts => LocalOwner?.Container?.GetGestures(Model);
    /// <summary>
    /// Update the gestures for the command
    /// </summary>
    public void UpdateGestures(IEnumerable<GestureItem> gestures, bool filterUsable)
    {
        // Without an owning collection there is no container to write to, and the call does
        // nothing.
        if (LocalOwner?.Container is null)
            return;

        // update the underlying structure.
        LocalOwner.Container.SetGestures(Model, gestures, filterUsable);

        // update the gesture that we've been handed.
        RaisePropertyChanged(nameof(ShortCuts));
    }
    /// <summary>
    /// Update the <see cref="HighLight"/>
    /// </summary>
    internal void UpdateHighLight()
    {
        // Clearing the cache forces the next HighLight read to query the container again.
        _highLight = null;
        RaisePropertyChanged(nameof(HighLight));
    }
    #endregion

    #region Privates
    /// <summary>
    /// Access to our gestures collection.
    /// </summary>
    private CommandEditItemCollection LocalOwner => Owner as CommandEditItemCollection;

    private bool? _highLight;
    #endregion
}

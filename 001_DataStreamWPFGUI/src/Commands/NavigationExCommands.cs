using DataApp.Shared.WPFGUI.Command.Model;

namespace DataStream.WPFGUI.Commands;

/////////////////////////////////////////////////////////////////////////

public static class NavigationExCommands
{
    /// <summary>
    /// Closes the message bar of the main window.
    /// </summary>
    public static RoutedUICommandEx MessageBarClose = new("MessageBarClose", "Close Message", typeof(NavigationExCommands));
}

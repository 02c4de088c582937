/*
 * Declares five static routed UI commands. Each is built from an internal name, a display text and
 * this class as the owner type, so menus, buttons and command bindings all share one instance per
 * command.
 */
using DataApp.Shared.WPFGUI.Command.Model;

namespace DataStream.WPFGUI.Commands;

/////////////////////////////////////////////////////////////////////////

public static class ApplicationExCommands
{
    public static RoutedUICommandEx SaveAll = new("SaveAll", "Save All", typeof(ApplicationExCommands));

    public static RoutedUICommandEx ShowSidePanel = new("ShowSidePanel", "Shown Preview Panel", typeof(ApplicationExCommands));

    public static RoutedUICommandEx ShowPreview = new("ShowPreview", "Show Preview", typeof(ApplicationExCommands));

    public static RoutedUICommandEx ShowGuide = new("ShowGuide", "Show Guide", typeof(ApplicationExCommands));

    public static RoutedUICommandEx ProcessJob = new("ProcessJob", "Process Job", typeof(ApplicationExCommands));
}

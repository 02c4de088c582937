using DataApp.Shared.WPFGUI.Command.Model;

namespace DataApp.Shared.WPFGUI.Commands
{
    /// <summary>
    /// Routed commands that open or create cleaners.
    /// </summary>
    public static class CleanerCommands
    {
        public static RoutedUICommandEx CleanerNew = new("CleanerNew", "New Cleaner", typeof(CleanerCommands));

        public static RoutedUICommandEx CleanerOpen = new("CleanerOpen", "Open Cleaner", typeof(CleanerCommands));
    }
}

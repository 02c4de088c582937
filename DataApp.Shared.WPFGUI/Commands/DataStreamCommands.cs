using DataApp.Shared.WPFGUI.Command.Model;

namespace DataApp.Shared.WPFGUI.Commands
{
    /// <summary>
    /// Routed commands of the rule editors beside the standard clipboard commands.
    /// </summary>
    public static class DataStreamCommands
    {
        public static RoutedUICommandEx PasteTop = new("PasteTop", "Paste at Top", typeof(DataStreamCommands));

        public static RoutedUICommandEx PasteBottom = new("PasteBottom", "Paste at Bottom", typeof(DataStreamCommands));

        public static RoutedUICommandEx Duplicate = new("Duplicate", "Duplicate", typeof(DataStreamCommands));
    }
}

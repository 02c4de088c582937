// Replacement for the framework's edit commands of list editors (WelmeLio.Core.MVVM); called members only.
using System.Windows.Input;

namespace WelmeLio.Core.MVVM.Command.Modifier
{
    /// <summary>The commands a list editor's buttons send: apply (as is, formatted, merged), cancel, clear the filter, return a value.</summary>
    public static class CMCommands
    {
        public static RoutedUICommand ApplyChanges { get; } = new RoutedUICommand("Apply", nameof(ApplyChanges), typeof(CMCommands));

        public static RoutedUICommand ApplyChanges_Formatted { get; } = new RoutedUICommand("Apply formatted", nameof(ApplyChanges_Formatted), typeof(CMCommands));

        public static RoutedUICommand ApplyChanges_Merged { get; } = new RoutedUICommand("Apply merged", nameof(ApplyChanges_Merged), typeof(CMCommands));

        public static RoutedUICommand CancelChanges { get; } = new RoutedUICommand("Cancel", nameof(CancelChanges), typeof(CMCommands));

        public static RoutedUICommand ClearFilter { get; } = new RoutedUICommand("Clear filter", nameof(ClearFilter), typeof(CMCommands));

        public static RoutedUICommand ReturnValue { get; } = new RoutedUICommand("Return value", nameof(ReturnValue), typeof(CMCommands));
    }
}

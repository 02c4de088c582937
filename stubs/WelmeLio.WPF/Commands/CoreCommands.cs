// Replacement for the framework's application-wide routed commands (WelmeLio.ApplicationCore.WPF.Commands); called members only.
using System.Windows.Input;

namespace WelmeLio.ApplicationCore.WPF.Commands
{
    /// <summary>
    /// Routed commands every program window binds: options, about, licence, version and network
    /// checks, licence management and exit.
    /// </summary>
    public static class CoreCommands
    {
        public static readonly RoutedUICommand Options = new RoutedUICommand("Options", nameof(Options), typeof(CoreCommands));

        public static readonly RoutedUICommand About = new RoutedUICommand("About", nameof(About), typeof(CoreCommands));

        public static readonly RoutedUICommand CheckLicense = new RoutedUICommand("Check License", nameof(CheckLicense), typeof(CoreCommands));

        public static readonly RoutedUICommand CheckVersion = new RoutedUICommand("Check Version", nameof(CheckVersion), typeof(CoreCommands));

        public static readonly RoutedUICommand CheckNetwork = new RoutedUICommand("Check Network", nameof(CheckNetwork), typeof(CoreCommands));

        public static readonly RoutedUICommand ManageLicenses = new RoutedUICommand("Manage Licenses", nameof(ManageLicenses), typeof(CoreCommands));

        public static readonly RoutedUICommand Exit = new RoutedUICommand("Exit", nameof(Exit), typeof(CoreCommands),
            new InputGestureCollection { new KeyGesture(Key.F4, ModifierKeys.Alt) });
    }
}

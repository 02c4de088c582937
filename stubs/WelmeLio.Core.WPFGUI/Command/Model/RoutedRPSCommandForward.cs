// Replacement for the framework's routed command assembly entry (WelmeLio.Core.WPFGUI): the XAML names
// RoutedRPSCommand in this assembly; the one copy is in stubs/WelmeLio.WPF, forwarded from here.
using System.Runtime.CompilerServices;

[assembly: TypeForwardedTo(typeof(WelmeLio.Core.WPFGUI.Command.Model.RoutedRPSCommand))]

// Replacement for the framework's grid control assembly (WelmeLio.Core.WPFGUI.TextEditor): the grid control that the
// editor's XAML names in this assembly is the one in stubs/WelmeLio.WPF (one copy), forwarded from here.
using System.Runtime.CompilerServices;

[assembly: TypeForwardedTo(typeof(WelmeLio.Core.WPFGUI.TextEditor.TextGrid.TextGridControl))]

// Replacement for the framework's routed command with image and help (WelmeLio.Core.WPFGUI); called members only.
using System;
using System.Windows.Input;

namespace WelmeLio.Core.WPFGUI.Command.Model
{
    /// <summary>
    /// A routed UI command that also names the image resource its menu and ribbon items show and
    /// a help text for tooltips and the command palette. Key is the command's name; Text is what
    /// menus show (the key when no text is given).
    /// </summary>
    public class RoutedRPSCommand : RoutedUICommand
    {
        /// <summary>A command made in XAML, standing for the command named by CommandSource.</summary>
        public RoutedRPSCommand()
        {
        }

        public RoutedRPSCommand(string key, Type providerTypeDefined)
            : this(key, key, providerTypeDefined)
        {
        }

        public RoutedRPSCommand(string key, string text, Type providerTypeDefined)
            : base(text, key, providerTypeDefined)
        {
        }

        /// <summary>The command's key (its name), as the command palette searches it.</summary>
        public string ID => Name;

        /// <summary>The key of the image resource that shows the command.</summary>
        public string ImageResource { get; set; } = string.Empty;

        /// <summary>What the command does, for tooltips and the command palette.</summary>
        public string HelpText { get; set; } = string.Empty;

        /// <summary>The command this one stands for (set in XAML).</summary>
        public ICommand CommandSource { get; set; }
    }
}

// Replacement for the framework's routed-command helpers (WelmeLio.Core.WPFGUI.Command.Helper); called members only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using WelmeLio.Core.WPFGUI.Command.Model;

namespace WelmeLio.Core.WPFGUI.Command.Helper
{
    /// <summary>Lists the routed commands a class declares and describes a command for the user.</summary>
    public static class CommandHelper
    {
        /// <summary>The routed commands held in the static fields and properties of the type.</summary>
        public static IEnumerable<RoutedCommand> GetCommands(Type ownerType)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
            var fromFields = ownerType.GetFields(flags).Select(f => f.GetValue(null));
            var fromProperties = ownerType.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0).Select(p => p.GetValue(null));
            return fromFields.Concat(fromProperties).OfType<RoutedCommand>().Distinct().ToList();
        }

        /// <summary>The name a user knows the command by (its menu text when it has one).</summary>
        public static string GetID(RoutedCommand command)
        {
            return command is RoutedUICommand ui && !string.IsNullOrEmpty(ui.Text) ? ui.Text : command?.Name ?? string.Empty;
        }

        public static string GetHelpText(RoutedCommand command)
        {
            return (command as RoutedRPSCommand)?.HelpText ?? string.Empty;
        }

        /// <summary>The command's first keyboard shortcut as shown to the user; empty when it has none.</summary>
        public static string FirstShortCut(RoutedCommand command)
        {
            var gesture = command?.InputGestures.OfType<KeyGesture>().FirstOrDefault();
            return gesture?.GetDisplayStringForCulture(CultureInfo.CurrentCulture) ?? string.Empty;
        }
    }
}

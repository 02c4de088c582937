/*
 * Declares the routed commands of the cleaner editor as static fields and gives each one an image
 * resource key and help text. The static constructor sets these before any field is used from
 * outside. Six commands also get a default key gesture, while PasteTop and PasteBottom have none.
 */
using System.Windows.Input;

using WelmeLio.Core.WPFGUI.Command.Model;

namespace DataEdit.WPFGUI.ViewWindow.EditCleaner.Commands
{
    public static class EditCleanerCommands
    {
        /// <summary>
        /// C# runs the static field initializers before this body, so every field used here is
        /// already constructed.
        /// </summary>
        static EditCleanerCommands()
        {
            PasteTop.ImageResource = "clipboard-paste-arrow-up";
            PasteTop.HelpText = "Paste the content of the clipboard to the top of the current list.";

            PasteBottom.ImageResource = "clipboard-paste-arrow-down";
            PasteBottom.HelpText = "Paste the content of the clipboard to the bottom of the current list.";

            DuplicateRule.InputGestures.Add(new KeyGesture(Key.D, ModifierKeys.Control));
            DuplicateRule.ImageResource = "clipboard-copy";
            DuplicateRule.HelpText = "Duplicate the selected Rule.";

            // OemMinus is the minus key on the main keyboard, so this gesture is Ctrl+minus.
            DeleteRule.InputGestures.Add(new KeyGesture(Key.OemMinus, ModifierKeys.Control));
            DeleteRule.ImageResource = "button-remove";
            DeleteRule.HelpText = "Delete the currently selected Rule.";

            // Alt+Up and Alt+Down move the selected rule, following the arrow direction.
            MoveRuleUp.InputGestures.Add(new KeyGesture(Key.Up, ModifierKeys.Alt));
            MoveRuleUp.ImageResource = "angle-up";
            MoveRuleUp.HelpText = "Move the currently selected Rule up.";

            MoveRuleDown.InputGestures.Add(new KeyGesture(Key.Down, ModifierKeys.Alt));
            MoveRuleDown.ImageResource = "angle-down";
            MoveRuleDown.HelpText = "Move the currently selected Rule down.";

            ShowGuide.InputGestures.Add(new KeyGesture(Key.I, ModifierKeys.Control));
            ShowGuide.ImageResource = "button-info";
            ShowGuide.HelpText = "Show the information page.";

            RunCleaner.InputGestures.Add(new KeyGesture(Key.E, ModifierKeys.Control));
            RunCleaner.ImageResource = "execute";
            RunCleaner.HelpText = "Run the current Cleaner against the selection.";
        }

        /// <summary>
        /// Each command is built from a name string and this class as owner type; its gestures,
        /// images and help texts are added afterwards in the static constructor.
        /// </summary>
        public static RoutedRPSCommand PasteTop = new RoutedRPSCommand("Paste Top", typeof(EditCleanerCommands));
        public static RoutedRPSCommand PasteBottom = new RoutedRPSCommand("Paste Bottom", typeof(EditCleanerCommands));
        public static RoutedRPSCommand DuplicateRule = new RoutedRPSCommand("Rule Duplicate", typeof(EditCleanerCommands));
        public static RoutedRPSCommand DeleteRule = new RoutedRPSCommand("Rule Delete", typeof(EditCleanerCommands));
        public static RoutedRPSCommand MoveRuleUp = new RoutedRPSCommand("Rule Move Up", typeof(EditCleanerCommands));
        public static RoutedRPSCommand MoveRuleDown = new RoutedRPSCommand("Rule Move Down", typeof(EditCleanerCommands));
        public static RoutedRPSCommand ShowGuide = new RoutedRPSCommand("Show Guide", typeof(EditCleanerCommands));
        public static RoutedRPSCommand RunCleaner = new RoutedRPSCommand("Run Cleaner", typeof(EditCleanerCommands));

    }
}

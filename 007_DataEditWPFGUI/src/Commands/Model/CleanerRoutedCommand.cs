/*
 * Wraps a cleaner command as a WPF routed command named after its display name, so the cleaner's
 * key gesture and a binding can attach to a window.
 */
using DataApp.Shared.WPFGUI.EditorDataCleaner.CommandBind;
using System.Windows.Input;

namespace DataEdit.WPFGUI.Commands.Model
{
    /// <summary>
    /// Routed command that wraps a CleanerCommand from DataApp.Shared.
    /// </summary>
    public class CleanerRoutedCommand : RoutedCommand
    {
        private readonly CleanerCommand _cleanerCommand;

        public CleanerRoutedCommand(CleanerCommand cleanerCommand, System.Type ownerType)
            : base(cleanerCommand.DisplayName, ownerType)
        {
            _cleanerCommand = cleanerCommand;
            ApplyGesture();
        }

        public CleanerCommand Command => _cleanerCommand;

        private void ApplyGesture()
        {
            // A null result means there is no usable gesture, and the command is then left without
            // input gestures.
            var gesture = _cleanerCommand.Gesture.ToGesture();
            if (gesture != null)
            {
                this.InputGestures.Add(gesture);
            }
        }
    }
}

/*
 * Extends the AvalonEdit text editor with three bindable integers for the caret and selection, so
 * a bound view model knows where insert commands should write. The constructor copies these values
 * from any TextBox whose selection-changed event bubbles up to the editor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ICSharpCode.AvalonEdit;

namespace DataApp.Shared.WPFGUI.Controls.ExpressionEditor
{
    /// <summary>
    /// The editor of a fill expression: a text editor whose Document the tool's model holds; the
    /// insert commands (ExpressionCommands) put functions and column variables into it, at the
    /// caret or over the selection the editor reports (CaretPosition, SelectionStart,
    /// SelectionLength).
    /// </summary>
    public class ExpressionEditor : TextEditor
    {
        /// <summary>
        /// Two-way binding by default, so bindings carry values back without setting a mode; each
        /// starts at 0.
        /// </summary>
        public static readonly DependencyProperty CaretPositionProperty = DependencyProperty.Register(
            nameof(CaretPosition), typeof(int), typeof(ExpressionEditor), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty SelectionStartProperty = DependencyProperty.Register(
            nameof(SelectionStart), typeof(int), typeof(ExpressionEditor), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty SelectionLengthProperty = DependencyProperty.Register(
            nameof(SelectionLength), typeof(int), typeof(ExpressionEditor), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public ExpressionEditor()
        {
            // Other sources of the bubbling event are ignored, leaving the three values unchanged.
            AddHandler(TextBoxBase.SelectionChangedEvent, new RoutedEventHandler((sender, e) =>
            {
                if (e.OriginalSource is TextBox textBox)
                {
                    // Each assignment updates its binding at once, so a listener can see the new
                    // caret with the old selection.
                    CaretPosition = textBox.CaretIndex;
                    SelectionStart = textBox.SelectionStart;
                    SelectionLength = textBox.SelectionLength;
                }
            }));
        }

        /// <summary>
        /// Bindings call GetValue and SetValue directly, so logic added to these wrappers would be
        /// skipped.
        /// </summary>
        public int CaretPosition
        {
            get => (int)GetValue(CaretPositionProperty);
            set => SetValue(CaretPositionProperty, value);
        }

        public int SelectionStart
        {
            get => (int)GetValue(SelectionStartProperty);
            set => SetValue(SelectionStartProperty, value);
        }

        public int SelectionLength
        {
            get => (int)GetValue(SelectionLengthProperty);
            set => SetValue(SelectionLengthProperty, value);
        }
    }
}

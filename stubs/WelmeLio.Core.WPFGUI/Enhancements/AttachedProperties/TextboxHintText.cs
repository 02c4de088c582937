// Replacement for the framework's text box hint (WelmeLio.Core.WPFGUI); called members only.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties
{
    /// <summary>An empty text box shows the hint text, greyed, as its background.</summary>
    public static class TextboxHintText
    {
        public static readonly DependencyProperty HintTextProperty =
            DependencyProperty.RegisterAttached("HintText", typeof(string), typeof(TextboxHintText), new PropertyMetadata(null, OnHintTextChanged));

        public static string GetHintText(DependencyObject element)
        {
            return (string)element.GetValue(HintTextProperty);
        }

        public static void SetHintText(DependencyObject element, string value)
        {
            element.SetValue(HintTextProperty, value);
        }

        private static void OnHintTextChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
        {
            if (element is TextBox textBox)
            {
                textBox.TextChanged -= TextBox_TextChanged;
                textBox.TextChanged += TextBox_TextChanged;
                Update(textBox);
            }
        }

        private static void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Update((TextBox)sender);
        }

        private static void Update(TextBox textBox)
        {
            string hintText = GetHintText(textBox);
            if (string.IsNullOrEmpty(textBox.Text) && !string.IsNullOrEmpty(hintText))
            {
                TextBlock hint = new TextBlock { Text = hintText, Foreground = Brushes.Gray, Margin = new Thickness(2, 0, 0, 0) };
                textBox.Background = new VisualBrush(hint) { Stretch = Stretch.None, AlignmentX = AlignmentX.Left, AlignmentY = AlignmentY.Center };
            }
            else
            {
                textBox.ClearValue(Control.BackgroundProperty);
            }
        }
    }
}

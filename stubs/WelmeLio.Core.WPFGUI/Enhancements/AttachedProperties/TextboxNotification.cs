// Replacement for the framework's text box notification flag (WelmeLio.Core.WPFGUI); called members only.
using System.Windows;
using System.Windows.Controls;

namespace WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties
{
    /// <summary>
    /// A flagged text box shows that it holds text (a filter is in force) by a highlighted border.
    /// </summary>
    public static class TextboxNotification
    {
        public static readonly DependencyProperty FlagProperty =
            DependencyProperty.RegisterAttached("Flag", typeof(bool), typeof(TextboxNotification), new PropertyMetadata(false, OnFlagChanged));

        public static bool GetFlag(DependencyObject element)
        {
            return (bool)element.GetValue(FlagProperty);
        }

        public static void SetFlag(DependencyObject element, bool value)
        {
            element.SetValue(FlagProperty, value);
        }

        private static void OnFlagChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
        {
            if (element is TextBox textBox)
            {
                textBox.TextChanged -= TextBox_TextChanged;
                if ((bool)args.NewValue)
                {
                    textBox.TextChanged += TextBox_TextChanged;
                }
                Update(textBox);
            }
        }

        private static void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Update((TextBox)sender);
        }

        private static void Update(TextBox textBox)
        {
            if (GetFlag(textBox) && !string.IsNullOrEmpty(textBox.Text))
            {
                textBox.BorderBrush = SystemColors.HighlightBrush;
            }
            else
            {
                textBox.ClearValue(Control.BorderBrushProperty);
            }
        }
    }
}

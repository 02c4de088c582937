// Replacement for the framework's select-on-focus switch (WelmeLio.Core.WPFGUI); called members only.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties
{
    /// <summary>An enabled text box selects all its text when it takes the keyboard focus.</summary>
    public static class TextBoxAutoSelect
    {
        public static readonly DependencyProperty EnabledProperty =
            DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(TextBoxAutoSelect), new PropertyMetadata(false, OnEnabledChanged));

        public static bool GetEnabled(DependencyObject element)
        {
            return (bool)element.GetValue(EnabledProperty);
        }

        public static void SetEnabled(DependencyObject element, bool value)
        {
            element.SetValue(EnabledProperty, value);
        }

        private static void OnEnabledChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
        {
            if (element is TextBox textBox)
            {
                textBox.GotKeyboardFocus -= TextBox_GotKeyboardFocus;
                if ((bool)args.NewValue)
                {
                    textBox.GotKeyboardFocus += TextBox_GotKeyboardFocus;
                }
            }
        }

        private static void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }
    }
}

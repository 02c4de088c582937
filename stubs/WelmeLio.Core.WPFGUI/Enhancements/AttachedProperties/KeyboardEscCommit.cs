// Replacement for the framework's escape-commits switch (WelmeLio.Core.WPFGUI); called members only.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties
{
    /// <summary>
    /// Inside an enabled element, Escape commits the text of the text box being edited to its
    /// bound source (rather than losing it).
    /// </summary>
    public static class KeyboardEscCommit
    {
        public static readonly DependencyProperty EnabledProperty =
            DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(KeyboardEscCommit), new PropertyMetadata(false, OnEnabledChanged));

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
            if (element is UIElement uiElement)
            {
                uiElement.PreviewKeyDown -= Element_PreviewKeyDown;
                if ((bool)args.NewValue)
                {
                    uiElement.PreviewKeyDown += Element_PreviewKeyDown;
                }
            }
        }

        private static void Element_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && e.OriginalSource is TextBox textBox)
            {
                BindingOperations.GetBindingExpression(textBox, TextBox.TextProperty)?.UpdateSource();
            }
        }
    }
}

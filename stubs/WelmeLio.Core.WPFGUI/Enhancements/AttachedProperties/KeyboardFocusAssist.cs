// Replacement for the framework's keyboard focus requests (WelmeLio.Core.WPFGUI); called members only.
using System.Windows;

namespace WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties
{
    /// <summary>
    /// An element named by KeyboardFocusUID takes the keyboard focus when the value bound to its
    /// FocusCallback becomes that name (the view model asks for the focus by name).
    /// </summary>
    public static class KeyboardFocusAssist
    {
        public static readonly DependencyProperty KeyboardFocusUIDProperty =
            DependencyProperty.RegisterAttached("KeyboardFocusUID", typeof(string), typeof(KeyboardFocusAssist), new PropertyMetadata(null));

        public static readonly DependencyProperty FocusCallbackProperty =
            DependencyProperty.RegisterAttached("FocusCallback", typeof(object), typeof(KeyboardFocusAssist), new PropertyMetadata(null, OnFocusCallbackChanged));

        public static string GetKeyboardFocusUID(DependencyObject element)
        {
            return (string)element.GetValue(KeyboardFocusUIDProperty);
        }

        public static void SetKeyboardFocusUID(DependencyObject element, string value)
        {
            element.SetValue(KeyboardFocusUIDProperty, value);
        }

        public static object GetFocusCallback(DependencyObject element)
        {
            return element.GetValue(FocusCallbackProperty);
        }

        public static void SetFocusCallback(DependencyObject element, object value)
        {
            element.SetValue(FocusCallbackProperty, value);
        }

        private static void OnFocusCallbackChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
        {
            string name = GetKeyboardFocusUID(element);
            if (element is UIElement uiElement && name != null && Equals(args.NewValue as string, name))
            {
                uiElement.Focus();
            }
        }
    }
}

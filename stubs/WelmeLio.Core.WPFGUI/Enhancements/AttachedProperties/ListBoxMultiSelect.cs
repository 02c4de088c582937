// Replacement for the framework's list box multi-select switch (WelmeLio.Core.WPFGUI); called members only.
using System.Windows;
using System.Windows.Controls;

namespace WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties
{
    /// <summary>A list box with the value true selects several items (shift and control clicks).</summary>
    public static class ListBoxMultiSelect
    {
        public static readonly DependencyProperty MultiSelectValueProperty =
            DependencyProperty.RegisterAttached("MultiSelectValue", typeof(bool), typeof(ListBoxMultiSelect), new PropertyMetadata(false, OnMultiSelectValueChanged));

        public static bool GetMultiSelectValue(DependencyObject element)
        {
            return (bool)element.GetValue(MultiSelectValueProperty);
        }

        public static void SetMultiSelectValue(DependencyObject element, bool value)
        {
            element.SetValue(MultiSelectValueProperty, value);
        }

        private static void OnMultiSelectValueChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
        {
            if (element is ListBox listBox)
            {
                listBox.SelectionMode = (bool)args.NewValue ? SelectionMode.Extended : SelectionMode.Single;
            }
        }
    }
}

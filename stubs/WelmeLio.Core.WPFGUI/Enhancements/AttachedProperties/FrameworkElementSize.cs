// Replacement for the framework's bound element width (WelmeLio.Core.WPFGUI); called members only.
using System.Windows;

namespace WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties
{
    /// <summary>The width an element takes (bound, for instance, to the width of its list).</summary>
    public static class FrameworkElementSize
    {
        public static readonly DependencyProperty SizeValueProperty =
            DependencyProperty.RegisterAttached("SizeValue", typeof(double), typeof(FrameworkElementSize), new PropertyMetadata(double.NaN, OnSizeValueChanged));

        public static double GetSizeValue(DependencyObject element)
        {
            return (double)element.GetValue(SizeValueProperty);
        }

        public static void SetSizeValue(DependencyObject element, double value)
        {
            element.SetValue(SizeValueProperty, value);
        }

        private static void OnSizeValueChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
        {
            if (element is FrameworkElement frameworkElement)
            {
                frameworkElement.Width = (double)args.NewValue;
            }
        }
    }
}

// Replacement for the framework's list box scrolling workaround (WelmeLio.Core.WPFGUI); called members only.
using System.Windows;
using System.Windows.Controls;

namespace WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties
{
    /// <summary>
    /// A virtualised list box whose items differ in height scrolls by pixel instead of by item, so
    /// tall items neither jump nor hide the last rows.
    /// </summary>
    public static class ListBoxVirtualizingPanelHeightWorkaround
    {
        public static readonly DependencyProperty EnableWorkaroundProperty =
            DependencyProperty.RegisterAttached("EnableWorkaround", typeof(bool), typeof(ListBoxVirtualizingPanelHeightWorkaround), new PropertyMetadata(false, OnEnableWorkaroundChanged));

        public static bool GetEnableWorkaround(DependencyObject element)
        {
            return (bool)element.GetValue(EnableWorkaroundProperty);
        }

        public static void SetEnableWorkaround(DependencyObject element, bool value)
        {
            element.SetValue(EnableWorkaroundProperty, value);
        }

        private static void OnEnableWorkaroundChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
        {
            if ((bool)args.NewValue)
            {
                VirtualizingPanel.SetScrollUnit(element, ScrollUnit.Pixel);
            }
            else
            {
                element.ClearValue(VirtualizingPanel.ScrollUnitProperty);
            }
        }
    }
}

// Replacement for the framework's SVG image source (WelmeLio.Core.WPFGUI); called members only.
using System.Windows;

namespace WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties
{
    /// <summary>
    /// The SVG file an image shows. WPF draws no SVG by itself and the SVG files are not in the
    /// project: the source is kept and the image stays a blank placeholder.
    /// </summary>
    public static class Svg
    {
        public static readonly DependencyProperty SvgSourceProperty =
            DependencyProperty.RegisterAttached("SvgSource", typeof(string), typeof(Svg), new PropertyMetadata(null));

        public static string GetSvgSource(DependencyObject element)
        {
            return (string)element.GetValue(SvgSourceProperty);
        }

        public static void SetSvgSource(DependencyObject element, string value)
        {
            element.SetValue(SvgSourceProperty, value);
        }
    }
}

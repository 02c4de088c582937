// Replacement for the framework's bound-range content (WelmeLio.Core.WPFGUI); called members only.
using System.Windows;

namespace WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties
{
    /// <summary>The content an element shows at the end of its bound range (kept for the image interpolation).</summary>
    public static class BoundEnd
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.RegisterAttached("Content", typeof(object), typeof(BoundEnd), new PropertyMetadata(null));

        public static object GetContent(DependencyObject element)
        {
            return element.GetValue(ContentProperty);
        }

        public static void SetContent(DependencyObject element, object value)
        {
            element.SetValue(ContentProperty, value);
        }
    }
}

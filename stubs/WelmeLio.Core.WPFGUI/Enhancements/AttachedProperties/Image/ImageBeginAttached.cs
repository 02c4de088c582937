// Replacement for the framework's image interpolation begin key (WelmeLio.Core.WPFGUI); called members only.
using System.Windows;

namespace WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties.Image
{
    /// <summary>The key of the image shown at the begin of a bound range (kept, the images are plain placeholders).</summary>
    public static class ImageBeginAttached
    {
        public static readonly DependencyProperty DuplicateKeyProperty =
            DependencyProperty.RegisterAttached("DuplicateKey", typeof(string), typeof(ImageBeginAttached), new PropertyMetadata(null));

        public static string GetDuplicateKey(DependencyObject element)
        {
            return (string)element.GetValue(DuplicateKeyProperty);
        }

        public static void SetDuplicateKey(DependencyObject element, string value)
        {
            element.SetValue(DuplicateKeyProperty, value);
        }
    }
}

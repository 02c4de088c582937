// Replacement for the framework's image interpolation host (WelmeLio.Core.WPFGUI); called members only.
using System.Windows;
using System.Windows.Controls;

namespace WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties.Image
{
    /// <summary>
    /// Shows its content between the begin and end images of a bound range; DuplicateKey names the
    /// image an element shares with the begin and end (kept, the images are plain placeholders).
    /// </summary>
    public class ImageBoundInterp : ContentControl
    {
        public static readonly DependencyProperty DuplicateKeyProperty =
            DependencyProperty.RegisterAttached("DuplicateKey", typeof(string), typeof(ImageBoundInterp), new PropertyMetadata(null));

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

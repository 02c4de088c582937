// Replacement for the framework's icon markup extension (WelmeLio.Core.WPFGUI); called members only.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace WelmeLio.Core.WPFGUI.Enhancements.MarkupExtensions
{
    /// <summary>
    /// An icon made from the application's image resource of the given key (an empty image when
    /// there is no such resource).
    /// </summary>
    public class IconDrawingImage : MarkupExtension
    {
        public IconDrawingImage()
        {
        }

        public IconDrawingImage(string key)
        {
            Key = key;
        }

        public string Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return FetchIcon(Key);
        }

        public static Image FetchIcon(string key)
        {
            ImageSource source = string.IsNullOrEmpty(key) ? null : Application.Current?.TryFindResource(key) as ImageSource;
            return new Image { Source = source, Width = 16, Height = 16 };
        }
    }
}

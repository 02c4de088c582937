/*
 * One-way WPF binding converter that wraps the icon for a data view type in a new Image element.
 * The public static TypeToImageName maps the type to a resource key. Convert resolves that key
 * through application resources and returns null when there is no key or the resource is not a
 * DrawingImage.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using DataEdit.Engine.Document.Constant;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Converters
{
    [ValueConversion(typeof(DataViewType?), typeof(Image))]
    public class DataViewTypeToIconConverter : IValueConverter
    {
        public object? Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Casting to the nullable enum gives null both for a null input and for any value that
            // is not a DataViewType.
            var dataViewType = value as DataViewType?;

            var strBrush = string.Empty;
            if (dataViewType != null)
            {
                strBrush = TypeToImageName(dataViewType.Value);
            }
            
            // An empty key, such as the one for None, skips the lookup, so FindResource is never
            // called with an empty string.
            if (!string.IsNullOrEmpty(strBrush))
            {
                if (Application.Current.FindResource(strBrush) is DrawingImage drawingImage)
                {
                    // Each call builds a new Image, because a WPF element can have only one visual
                    // parent and therefore cannot be shared between bound targets.
                    return new Image()
                    {
                        Source = drawingImage
                    };
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns an empty string for every type not listed below. Example: Filter gives
        /// "filter-filled-small", and None gives an empty string.
        /// </summary>
        public static string TypeToImageName(DataViewType state)
        {
            switch (state)
            {
                case DataViewType.Main:
                    return "document-type-spreadsheet-small";
                case DataViewType.QuickFilter:
                    return "filter-execute-small";
                case DataViewType.Filter:
                    return "filter-filled-small";
                case DataViewType.DuplicateRows:
                    return "remove-duplicates-browse-small";
                case DataViewType.Construct:
                    return "material-bricks-filled-small";
                default:
                    return string.Empty;
            }
        }
    }
}

/*
 * Turns a data view type into a new Image element showing its small icon, for bindings whose
 * target takes visual content rather than an image source. TypeToImageName holds the
 * type-to-resource-name table and, being public and static, can be called without a converter
 * instance.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using DataEdit.Engine.Document.Constant;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Converters
{
    [ValueConversion(typeof(DataViewType?), typeof(Image))]
    public class DataViewTypeToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Yields null for a null value or for any value that is not a boxed DataViewType,
            // which leaves the name empty.
            DataViewType? viewType = value as DataViewType?;
            string imageName = string.Empty;
            if (viewType.HasValue)
                imageName = TypeToImageName(viewType.Value);


            if (!string.IsNullOrEmpty(imageName) && Application.Current.FindResource(imageName) is DrawingImage image)
            {
                // A new Image is built on every call, because a WPF visual element can have only
                // one parent and cannot be shared across bindings.
                return new Image() { Source = image };
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Returns an empty string for any member without a case, which makes Convert return null.
        /// </summary>
        public static string TypeToImageName(DataViewType state)
        {
            switch (state)
            {
                case DataViewType.Source:
                    return "document-type-spreadsheet-small";
                case DataViewType.QuickFilter:
                    return "filter-execute-small";
                case DataViewType.Filter:
                    return "filter-filled-small";
                case DataViewType.DuplicateRows:
                    return "remove-duplicates-browse-small";
                case DataViewType.Construct:
                    return "material-bricks-filled-small";
            }

            return string.Empty;
        }
    }
}

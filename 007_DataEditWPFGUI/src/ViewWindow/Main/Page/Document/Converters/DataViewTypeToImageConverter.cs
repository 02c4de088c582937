/*
 * Converts a data view type to its small icon as a DrawingImage, for bindings that take an image
 * source. The names repeat those in DataViewTypeToIconConverter.TypeToImageName, so a change to
 * one table needs the same change in the other.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using DataEdit.Engine.Document.Constant;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Converters
{
    [ValueConversion(typeof(DataViewType?), typeof(ImageSource))]
    public class DataViewTypeToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DrawingImage image = null;
            DataViewType? viewType = value as DataViewType?;
            // Stays empty for null, a value of another type or an unlisted member, and in those
            // cases the resource lookup below is skipped.
            string imageName = string.Empty;
            if (viewType.HasValue)
            {
                switch (viewType.Value)
                {
                    case DataViewType.Source:
                        imageName = "document-type-spreadsheet-small";
                        break;
                    case DataViewType.QuickFilter:
                        imageName = "filter-execute-small";
                        break;
                    case DataViewType.Filter:
                        imageName = "filter-filled-small";
                        break;
                    case DataViewType.DuplicateRows:
                        imageName = "remove-duplicates-browse-small";
                        break;
                    case DataViewType.Construct:
                        imageName = "material-bricks-filled-small";
                        break;
                }
            }

            if (!string.IsNullOrEmpty(imageName))
                image = Application.Current.FindResource(imageName) as DrawingImage;
            return image;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion works one way only; converting back always throws.
            throw new System.NotSupportedException();
        }
    }
}

/*
 * One-way WPF binding converter that turns a data view type into a DrawingImage.
 * GetDataViewTypeImage maps the type to a resource key, and Convert resolves that key from
 * application resources. Null comes back when there is no key or when the resource is not a
 * DrawingImage.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

using DataEdit.Engine.Document.Constant;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Converters
{
    [ValueConversion(typeof(DataViewType?), typeof(ImageSource))]
    public class DataViewTypeToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DrawingImage? drawingImage = null;
            string val = string.Empty;
            // The pattern match skips null and anything that is not a DataViewType, which leaves
            // val empty so the lookup below is never made.
            if (value is DataViewType viewType)
            {
                val = DataViewTypeToImageConverter.GetDataViewTypeImage(viewType);
            }

            if (!string.IsNullOrEmpty(val))
            {
                // A key that is missing from resources makes FindResource throw, not return null.
                drawingImage = Application.Current.FindResource(val) as DrawingImage;
            }
            return drawingImage;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Keys match DataViewTypeToIconConverter.TypeToImageName. None, and any value not listed,
        /// keep res empty, so Convert returns null.
        /// </summary>
        public static string GetDataViewTypeImage(DataViewType state)
        {
            string res = string.Empty;

            switch (state)
            {
                case DataViewType.Main:
                    res = "document-type-spreadsheet-small";
                    break;
                case DataViewType.QuickFilter:
                    res = "filter-execute-small";
                    break;
                case DataViewType.Filter:
                    res = "filter-filled-small";
                    break;
                case DataViewType.DuplicateRows:
                    res = "remove-duplicates-browse-small";
                    break;
                case DataViewType.Construct:
                    res = "material-bricks-filled-small";
                    break;
                case DataViewType.None:
                    break;
            }
            return res;
        }
    }
}

/*
 * Chooses a page's tab image from the page interfaces it implements. A start page maps to the home
 * icon, and a document page maps to the icon for its file name. A view page maps to the icon for
 * the view type of its current view. When none of these match, the result is null.
 */
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Converters;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace DataEdit.WPFGUI.ViewWindow.Main.Converters
{
    [ValueConversion(typeof(IPage), typeof(ImageSource))]
    public class PageToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DrawingImage result = null;
            string imageName = string.Empty;
            // The checks are separate ifs rather than else-ifs, so a later match overwrites an
            // earlier one. A value that is both IPageDocument and IPageView gets the view icon.
            if (value is IPageStart)
            {
                imageName = "home-small";
            }

            if (value is IPageDocument pageData)
            {
                imageName = FileNameToImageConverter.GetImageName(pageData.FileName);
            }

            if (value is IPageView pageFrm)
            {
                // This reads pageFrm.ViewCurrent.ViewType, so the page must have a current view at
                // this point.
                imageName = DataViewTypeToImageConverter.GetDataViewTypeImage(pageFrm.ViewCurrent.ViewType);
            }

            if (!string.IsNullOrEmpty(imageName))
            {
                result = Application.Current.FindResource(imageName) as DrawingImage;
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

/*
 * Multi-value converter that passes the bound values through unchanged as an array; converting
 * back is not supported and throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSuper.Converters
{
    public class OpenToMultiConverter : IMultiValueConverter
    {
        #region Interface IMultiValueConverter Implements
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Clone gives the target its own array instead of the one passed in; the elements
            // themselves are not copied.
            return values.Clone();
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}

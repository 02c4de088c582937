// Replacement for the framework's command image converter (WelmeLio.Core.WPFGUI); called members only.
using System;
using System.Globalization;
using System.Windows.Data;
using WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties;

namespace WelmeLio.Core.WPFGUI.Command.Model
{
    /// <summary>
    /// Turns a command's image resource name into the image source of the kind the parameter
    /// names (for SvgFileSource the pack path of its SVG file among the buttons); no name gives null.
    /// </summary>
    public class CommandSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not string imageResource || imageResource.Length == 0)
            {
                return null;
            }
            if (parameter is ImageSource.SvgFileSource)
            {
                return "pack://application:,,,/Resources/Buttons/" + imageResource + ".svg";
            }
            return imageResource;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
